namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest of a double reading (Min -1 until the first reading).</summary>
    public class MaxMinDouble
    {
        /// <summary>
        /// Plain fields with no checks; nothing here keeps Min at or below Max.
        /// </summary>
        public double Max;
        public double Min;
    }
}
