/*
 * Search criteria for FindNature; both ids are nullable, so an unset id stays null rather than 0.
 */
namespace Authentic.Portail.Data
{
    public class NatureFilter
    {
        public int? naturePereId { get; set; }
        public int? sousNatureId { get; set; }
    }
}
