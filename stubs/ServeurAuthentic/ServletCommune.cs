// Stand-in for the office's Authentic server: rest/commune/, the DGFIP file of municipalities
// (CommuneService); see ServletTopad.
namespace Authentic.Stubs
{
    public class ServletCommune : ServletTopad
    {
        public override string Prefixe => "rest/commune/";
    }
}
