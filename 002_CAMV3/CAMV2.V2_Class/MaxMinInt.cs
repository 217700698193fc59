namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest of an integer reading.</summary>
    public class MaxMinInt
    {
    }
}
