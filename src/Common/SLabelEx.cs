/*
 * An empty Label subclass that forms use as a distinct control type.
 */
using System.Windows.Forms;

namespace Obneza.Generic
{
    public class SLabelEx : Label
    {
    }
}
