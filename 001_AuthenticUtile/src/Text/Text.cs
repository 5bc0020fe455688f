/// <summary>
/// Espace de noms des aides sur le texte, nommé par ProcessEx ; il ne contient encore aucun type.
/// </summary>
namespace Authentic.Utile.Text
{
}
