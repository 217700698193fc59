/*
 * A plain data holder with a single Time string.
 */
using CAMV2.Data;

namespace CAMV2.Core
{
    public class ComputerData
    {
        public string Time { get; set; }
    }
}
