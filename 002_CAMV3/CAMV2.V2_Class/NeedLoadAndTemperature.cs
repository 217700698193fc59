namespace CAMV2.V2_Class
{
    /// <summary>Load and temperature of one part.</summary>
    public class NeedLoadAndTemperature
    {
    }
}
