using System;
using System.Windows.Forms;

namespace A600_CAT1_04_debugger
{
    public class helpDTUNoRspTripItemForm : Form
    {
    }
}
