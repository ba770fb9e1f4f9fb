/*
 * Declares an interface that requires implementers to expose a single readable and writable
 * boolean property.
 */
using System.Windows.Forms;

namespace Infragistics.Win
{            
	public interface IForwardMsg
	{
        bool ByPassMsg { get; set; }
    }
}
