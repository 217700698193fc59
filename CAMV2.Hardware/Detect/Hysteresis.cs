using System;
using System.Linq;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Moving average over the last Capacity values, kept in a ring buffer. Once full, each Add
    /// overwrites the oldest slot.
    /// </summary>
    public class Hysteresis
    {
        public static bool IsHysteresis = false;
        private double _lastValue = -1;
        private double[] _values = null;
        private uint _capacity = 0;
        private uint _index = 0;
        private bool _isFull = false;
        /// <summary>
        /// Returns -1 until the first Add.
        /// </summary>
        public double LastValue
        {
            get 
            {
                return (this._lastValue);
            }
        }
        public double Value
        {
            get
            {
                if (this._isFull)
                {    // hysteresis filter is full, hysteresis value are avg of all values in the _value array
                    return (this._values.Average());
                }
                else
                {   // hysteresis filter isn't full, so only the filled (positive) slots are averaged, and an empty filter yields 0
                    double sum = this._values.Sum();
                    return (sum == 0) ? 0 : this._values.Where(d => d > 0).Average();
                }
            }
        }
        public UInt32 Capacity
        {
            get
            {
                return (this._capacity);
            }
        }
        public Hysteresis(UInt32 Capacity)
        {
            this._capacity = Capacity;
            this._values = new double[(Int32)Capacity];
        }
        /// <summary>
        /// With capacity 3, adding 1, 2, 3, 4 leaves the slots as 4, 2, 3, so Value is 3 and
        /// LastValue is 4.
        /// </summary>
        public void Add(double value)
        {
            this._values[this._index] = value;
            this._lastValue = value;
            if (!this._isFull)
                this._isFull = this._index == this._capacity - 1;
            if (++this._index == this._capacity)
                this._index = 0;
        }      
    }   
}
