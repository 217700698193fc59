namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest readings per component.</summary>
    public class MaxMinStructure
    {
    }
}
