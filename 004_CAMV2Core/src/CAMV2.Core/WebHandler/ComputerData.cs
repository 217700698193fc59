using CAMV2.Data;
using CAMV2.Data.Gaming;
using CAMV2.Data.Gaming.SEBase;
using CAMV2.Hardware.NVIDIA.Entity;

namespace CAMV2.Core
{
    public class ComputerData
    {
        public string Time { get; set; }
    }
}
