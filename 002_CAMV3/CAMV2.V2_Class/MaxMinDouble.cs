namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest of a double reading.</summary>
    public class MaxMinDouble
    {
    }
}
