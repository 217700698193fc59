namespace CAMV2.V2_Class
{
    /// <summary>Highest and lowest of an integer reading (Min -1 until the first reading).</summary>
    public class MaxMinInt
    {
        /// <summary>
        /// Plain fields with no checks; nothing here keeps Min at or below Max.
        /// </summary>
        public int Max;
        public int Min;
    }
}
