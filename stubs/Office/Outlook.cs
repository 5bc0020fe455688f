// Stand-in for Microsoft.Office.Interop.Outlook (not served here): 005 AuthenticInstaller only casts
// to the Application type.
namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
    }
}
