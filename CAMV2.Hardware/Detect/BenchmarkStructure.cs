/*
 * Holds per-drive storage benchmark results, each drive's sequential and random read and write
 * figures, in a list stamped with the time the whole set was updated.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect
{
    public class BenchmarkStructure
    {
        #region "Properties"

        public List<DriveBenchmarkStructure> Drive { get; set; }
        public DateTime UpdateDate { get; set; }

        #endregion

        public class DriveBenchmarkStructure
        {
            #region "Properties"

            public string Name { get; set; }
            public string DeviceName { get; set; }
            public double SequentialRead { get; set; }
            public double SequentialWrite { get; set; }
            public double RandomRead { get; set; }
            public double RandomWrite { get; set; }

            /// <summary>
            /// Each drive carries its own timestamp, which can differ from the outer UpdateDate of
            /// the whole list.
            /// </summary>
            public DateTime UpdateDate { get; set; }

            #endregion
        }
    }
}
