/*
 * Namespaces that the portal files import but whose members they do not use yet.
 */
namespace Authentic.Notariat.Historisation { }
namespace Authentic.Notariat.Fichier { }
namespace Authentic.Notariat.Installateur { }
namespace Authentic.Notariat.Teleacte.Saisie.data.dto { }
namespace Authentic.Notariat.Teleacte.tools { }
namespace Authentic.Notariat.Teleacte.exceptions { }
namespace Authentic.Portail.GestionActe { }
