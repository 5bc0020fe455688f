using System.Windows.Forms;
using Authentic.Logging.Windows.Forms;

namespace Authentic.Logging.Windows.Forms
{
    public class FormsPlaceholder {

        
    }
}
