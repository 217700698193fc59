/*
 * Holds a serializable snapshot of a machine's hardware and activity readings as plain classes
 * with no behavior of their own. Every property reads or writes its field directly, with no
 * validation or change notification. MyComputer is the root: it holds arrays of CPU, GPU, HDD and
 * Disk entries, a single MainBoard, RAM and Network, and further device arrays. Those classes in
 * turn hold Fan, Top5, Slot, HDDSmartData and per-process report objects. These classes fill in
 * nothing themselves, so reference members stay null and numbers stay zero until other code
 * assigns them. Counts and Names hold only constants shared with that code.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Data.HardwareStructure
{
		/// <summary>
		/// Pairs two byte counters with the moment they were recorded. Formatters that honor
		/// [Serializable] write the private fields, so renaming m_ByteSent or a sibling field
		/// changes the stored shape even though the public property names stay the same.
		/// </summary>
		[Serializable()]
		public class ByteSentReceiveRecord
		{
			/// <summary>
			/// long rather than int, so the counter can pass int.MaxValue (2,147,483,647) without
			/// wrapping; it starts at 0.
			/// </summary>
			private long m_ByteSent;
			private long m_ByteReceive;
			/// <summary>
			/// Starts as DateTime.MinValue, not null, so a record that was never stamped reads as
			/// that minimum value.
			/// </summary>
			private System.DateTime m_UpdateTime;


			public long ByteSent
			{
				get
				{
					return m_ByteSent;
				}
				set
				{
					m_ByteSent = value;
				}
			}

			public long ByteReceive
			{
				get
				{
					return m_ByteReceive;
				}
				set
				{
					m_ByteReceive = value;
				}
			}

			public DateTime UpdateTime
			{
				get
				{
					return m_UpdateTime;
				}
				set
				{
					m_UpdateTime = value;
				}
			}

		}

		/// <summary>
		/// One name/number pair; CPU and RAM each keep an array of these, and nothing here limits
		/// that array to five entries or keeps it sorted.
		/// </summary>
		[Serializable()]
		public class Top5
		{
			private string name;
			private Double value;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}
			public double Value
			{
				get
				{
					return value;
				}
				set
				{
					// Inside a setter, value is the incoming argument, so this. is what reaches
					// the field; without it the line would assign the argument to itself and the
					// field would stay 0.
					this.value = value;
				}
			}
		}

		/// <summary>
		/// Groups host identity strings, transfer figures and per-process traffic records; every
		/// member starts null or 0 until outside code fills it.
		/// </summary>
		[Serializable()]
		public class Network
		{
			private int upload;
			private int download;
			/// <summary>
			/// Null until assigned, not an empty list, so callers must check before iterating or
			/// adding.
			/// </summary>
			private List<string> networkList;
			private string subNetMask;
			private string hostIP;
			private string hostName;
			private string macAddress;
			private string publicIP;
			private string osVersion;
			/// <summary>
			/// Each entry is one process's TcpDataReportArgs record; the list itself is not created
			/// here.
			/// </summary>
			private List<TcpDataReportArgs> netUseOfCpuProcess;

			public int Upload
			{
				get
				{
					return upload;
				}
				set
				{
					upload = value;
				}
			}

			public int Download
			{
				get
				{
					return download;
				}
				set
				{
					download = value;
				}
			}

			public List<string> NetworkList
			{
				get
				{
					return networkList;
				}
				set
				{
					networkList = value;
				}
			}

		
			public string SubNetMask
			{
				get
				{
					return subNetMask;
				}
				set
				{
					subNetMask = value;
				}
			}

			public string HostIP
			{
				get
				{
					return hostIP;
				}
				set
				{
					hostIP = value;
				}
			}

			public string HostName
			{
				get
				{
					return hostName;
				}
				set
				{
					hostName = value;
				}
			}

			public string MacAddress
			{
				get
				{
					return macAddress;
				}
				set
				{
					macAddress = value;
				}
			}

			public string PublicIP
			{
				get
				{
					return publicIP;
				}
				set
				{
					publicIP = value;
				}
			}

			public string OsVersion
			{
				get
				{
					return osVersion;
				}
				set
				{
					osVersion = value;
				}
			}

			public List<TcpDataReportArgs> NetUseOfCpuProcess
			{
				get
				{
					return netUseOfCpuProcess;
				}
				set
				{
					netUseOfCpuProcess = value;
				}
			}
		}

		/// <summary>
		/// Describes one volume with capacity, throughput and health fields plus the processes
		/// touching it; no relation between TotalGB, AvailableGB and UsedSpace is enforced, so the
		/// code that fills them must keep them consistent.
		/// </summary>
		[Serializable()]
		public class Disk
		{
			private string diskName;
			private string diskFromat;
			private string diskType;
			private double totalGB;
			private double availableGB;
			private int diskRead;
			private int diskWrite;
			/// <summary>
			/// A bool defaults to false, so a Disk whose status was never assigned reads as not OK.
			/// </summary>
			private bool statusOK;
			private Double usedSpace;

			/// <summary>
			/// Per-process DiskDataReportArgs entries; null until a list is assigned.
			/// </summary>
			private List<DiskDataReportArgs> diskProcess;

			public string DiskName
			{
				get
				{
					return diskName;
				}
				set
				{
					diskName = value;
				}
			}

			public string DiskFromat
			{
				get
				{
					return diskFromat;
				}
				set
				{
					diskFromat = value;
				}
			}

			public string DiskType
			{
				get
				{
					return diskType;
				}
				set
				{
					diskType = value;
				}
			}

			public double TotalGB
			{
				get
				{
					return totalGB;
				}
				set
				{
					totalGB = value;
				}
			}

			public double AvailableGB
			{
				get
				{
					return availableGB;
				}
				set
				{
					availableGB = value;
				}
			}

			public int DiskRead
			{
				get
				{
					return diskRead;
				}
				set
				{
					diskRead = value;
				}
			}

			public int DiskWrite
			{
				get
				{
					return diskWrite;
				}
				set
				{
					diskWrite = value;
				}
			}

			public bool StatusOK
			{
				get
				{
					return statusOK;
				}
				set
				{
					statusOK = value;
				}
			}

			public Double UsedSpace
			{
				get
				{
					return usedSpace;
				}
				set
				{
					usedSpace = value;
				}
			}


			public List<DiskDataReportArgs> DiskProcess
			{
				get
				{
					return diskProcess;
				}
				set
				{
					diskProcess = value;
				}
			}
		}

		/// <summary>
		/// Derives from EventArgs, so an instance can be the data argument of an
		/// EventHandler&lt;T&gt; event as well as an entry in Disk.DiskProcess.
		/// </summary>
		[Serializable()]
		public class DiskDataReportArgs: System.EventArgs
		{
			private long processID;
			private string imageName;
			/// <summary>
			/// Per-sample sizes and speeds are int while totalSizeSpeed is long, so only the latter
			/// can exceed 2,147,483,647.
			/// </summary>
			private int writeSize;
			private int readSize;
			private int readSpeed;
			private int writeSpeed;
			private long totalSizeSpeed;

			public long ProcessID
			{
				get
				{
					return processID;
				}
				set
				{
					processID = value;
				}
			}

			public string ImageName
			{
				get
				{
					return imageName;
				}
				set
				{
					imageName = value;
				}
			}

			public int WriteSize
			{
				get { return writeSize; }
				set { writeSize = value; }
			}

			public int ReadSize
			{
				get { return readSize; }
				set { readSize = value; }
			}

			public int ReadSpeed
			{
				get { return readSpeed; }
				set { readSpeed = value; }
			}

			public int WriteSpeed
			{
				get { return writeSpeed; }
				set { writeSpeed = value; }
			}

			public long TotalSizeSpeed
			{
				get
				{
					return totalSizeSpeed;
				}
				set
				{
					totalSizeSpeed = value;
				}
			}

		}
		/// <summary>
		/// Wraps a single speed reading so CPU, GPU, HDD and MainBoard can each hold a Fan array of
		/// any length.
		/// </summary>
		[Serializable()]
		public class Fan
		{
			private Double speed;

			public double Speed
			{
				get
				{
					return speed;
				}
				set
				{
					speed = value;
				}
			}
		}

		/// <summary>
		/// One processor's descriptive values and live readings; BaseClock and Multiplier are
		/// auto-properties and the rest use explicit fields, but callers use both kinds the same
		/// way.
		/// </summary>
		[Serializable()]
		public class CPU
		{
			/// <summary>
			/// Kept as text, unlike the numeric Clock and MaxClock, so any arithmetic with them
			/// needs parsing first.
			/// </summary>
			public string BaseClock { get; set; }
			public string Multiplier { get; set; }

			private string name;
			private Double clock;
			private Double temperature;
			private Double load;
			private Double maxClock;
			private int coreCount;
			private Double power_Package;
			/// <summary>
			/// Fans and CPUtop5 are arrays, so their length is fixed once assigned; adding an entry
			/// means replacing the whole array.
			/// </summary>
			private Fan[] fans;
			private Top5[] cPUtop5;

			/// <summary>
			/// These descriptive values are strings, so any units or formatting are whatever text
			/// the filling code supplies.
			/// </summary>
			private string codeName;
			private string thermalDesignPower;
			private string package;
			private string manufacturingProcess;
			private string coreVoltage;
			private string busSpeed;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public double Clock
			{
				get
				{
					return clock;
				}
				set
				{
					clock = value;
				}
			}

			public double Temperature
			{
				get
				{
					return temperature;
				}
				set
				{
					temperature = value;
				}
			}

			public double Load
			{
				get
				{
					return load;
				}
				set
				{
					load = value;
				}
			}

			public double MaxClock
			{
				get
				{
					return maxClock;
				}
				set
				{
					maxClock = value;
				}
			}

			public int CoreCount
			{
				get
				{
					return coreCount;
				}
				set
				{
					coreCount = value;
				}
			}

			public double Power_Package
			{
				get
				{
					return power_Package;
				}
				set
				{
					power_Package = value;
				}
			}

			public Fan[] Fans
			{
				get
				{
					return fans;
				}
				set
				{
					fans = value;
				}
			}

			public Top5[] CPUtop5
			{
				get
				{
					return cPUtop5;
				}
				set
				{
					cPUtop5 = value;
				}
			}

			public string CodeName
			{
				get
				{
					return codeName;
				}
				set
				{
					codeName = value;
				}
			}

			public string ThermalDesignPower
			{
				get
				{
					return thermalDesignPower;
				}
				set
				{
					thermalDesignPower = value;
				}
			}

			public string Package
			{
				get
				{
					return package;
				}
				set
				{
					package = value;
				}
			}

			public string ManufacturingProcess
			{
				get
				{
					return manufacturingProcess;
				}
				set
				{
					manufacturingProcess = value;
				}
			}

			public string CoreVoltage
			{
				get
				{
					return coreVoltage;
				}
				set
				{
					coreVoltage = value;
				}
			}

			public string BusSpeed
			{
				get
				{
					return busSpeed;
				}
				set
				{
					busSpeed = value;
				}
			}
		}

		/// <summary>
		/// Per-process network record, also an EventArgs for event use; Network.NetUseOfCpuProcess
		/// holds a list of these.
		/// </summary>
		[Serializable()]
		public class TcpDataReportArgs : System.EventArgs
		{
			private long processID;
			private string imageName;
			/// <summary>
			/// recvSize and sendSize are int while the two totals are long: a total of
			/// 3,000,000,000 bytes fits in long but would overflow int, whose maximum is
			/// 2,147,483,647.
			/// </summary>
			private int recvSize;
			private int sendSize;
			private long totalRecvSize;
			private long totalSendSize;
			/// <summary>
			/// priviRecvData and priviSendData are stored apart from recvSize and sendSize, and
			/// nothing here derives one pair from the other.
			/// </summary>
			private int priviRecvData;
			private int priviSendData;
			/// <summary>
			/// The three speed fields are independent; totalSpeed is not computed from recvSpeed
			/// and sendSpeed here, so it holds only what is assigned.
			/// </summary>
			private int recvSpeed;
			private int sendSpeed;
			private int totalSpeed;

			public long ProcessID
			{
				get
				{
					return processID;
				}
				set
				{
					processID = value;
				}
			}

			public string ImageName
			{
				get
				{
					return imageName;
				}
				set
				{
					imageName = value;
				}
			}

			public int RecvSize
			{
				get { return recvSize; }
				set { recvSize = value; }
			}

			public int SendSize
			{
				get { return sendSize; }
				set { sendSize = value; }
			}

			public long TotalRecvSize
			{
				get { return totalRecvSize; }
				set { totalRecvSize = value; }
			}

			public long TotalSendSize
			{
				get { return totalSendSize; }
				set { totalSendSize = value; }
			}

			public int PriviRecvData
			{
				get { return priviRecvData; }
				set { priviRecvData = value; }
			}

			public int PriviSendData
			{
				get { return priviSendData; }
				set { priviSendData = value; }
			}

			public int RecvSpeed
			{
				get { return recvSpeed; }
				set { recvSpeed = value; }
			}

			public int SendSpeed
			{
				get { return sendSpeed; }
				set { sendSpeed = value; }
			}

			public int TotalSpeed
			{
				get { return totalSpeed; }
				set { totalSpeed = value; }
			}
		}
		/// <summary>
		/// One graphics adapter's descriptive values and live readings; the first block uses
		/// auto-properties and the rest use explicit fields.
		/// </summary>
		[Serializable()]
		public class GPU
		{
			public string BiosVersion { get; set; }
			public double BooseCoreClock { get; set; }
			public int BusWidth { get; set; }
			public string CodeName { get; set; }
			public string DriverVersion { get; set; }
			/// <summary>
			/// IsMobileGPU is a string, not a bool like IsNvidia, so any check against it is a text
			/// comparison.
			/// </summary>
			public string IsMobileGPU { get; set; }
			public string Manufacturer { get; set; }
			public double MaxCoreClock { get; set; }
			public double MaxMemoryCock { get; set; }
			public double MemoryBandwidth { get; set; }
			public double MemorySize { get; set; }
			public string MemoryType { get; set; }
			public double PixelRate { get; set; }
			public string ReferenceName { get; set; }
			public bool SLIOrCrossFire { get; set; }
			public int Shaders { get; set; }
			public int TDP { get; set; }
			public string Technology { get; set; }
			public double TextureRate { get; set; }
			public double Voltage { get; set; }

			private string name;
			private Double temperature;
			private Double coreClock;
			private Double memoryClock;
			private Double shaderClock;
			private Double coreLoad;
			private Double memoryLoad;
			private Double videoEngineLoad;
			private Double memoryControlLoad;
			/// <summary>
			/// Null until assigned; its length is whatever the filling code supplies, and nothing
			/// here ties it to Counts.GPUfanCount.
			/// </summary>
			private Fan[] gpuFan;
			private Double fanControl;
			private string gpuAppName;
			/// <summary>
			/// Starts false, so an adapter whose flag was never set reads as false.
			/// </summary>
			private bool isNvidia;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public double Temperature
			{
				get
				{
					return temperature;
				}
				set
				{
					temperature = value;
				}
			}

			public double CoreClock
			{
				get
				{
					return coreClock;
				}
				set
				{
					coreClock = value;
				}
			}

			public double MemoryClock
			{
				get
				{
					return memoryClock;
				}
				set
				{
					memoryClock = value;
				}
			}

			public double ShaderClock
			{
				get
				{
					return shaderClock;
				}
				set
				{
					shaderClock = value;
				}
			}

			public double CoreLoad
			{
				get
				{
					return coreLoad;
				}
				set
				{
					coreLoad = value;
				}
			}

			public double MemoryLoad
			{
				get
				{
					return memoryLoad;
				}
				set
				{
					memoryLoad = value;
				}
			}

			public double VideoEngineLoad
			{
				get
				{
					return videoEngineLoad;
				}
				set
				{
					videoEngineLoad = value;
				}
			}

			public double MemoryControlLoad
			{
				get
				{
					return memoryControlLoad;
				}
				set
				{
					memoryControlLoad = value;
				}
			}

			public Fan[] GpuFan
			{
				get
				{
					return gpuFan;
				}
				set
				{
					gpuFan = value;
				}
			}

			public double FanControl
			{
				get
				{
					return fanControl;
				}
				set
				{
					fanControl = value;
				}
			}

			public string GpuAppName
			{
				get
				{
					return gpuAppName;
				}
				set
				{
					gpuAppName = value;
				}
			}

			public bool IsNvidia
			{
				get
				{
					return isNvidia;
				}
				set
				{
					isNvidia = value;
				}
			}
		}

		/// <summary>
		/// A physical drive with temperature, fans, space figures, its Drives strings and its
		/// HDDSmartData rows.
		/// </summary>
		[Serializable()]
		public class HDD
		{
			public string[] Drives { get; set; }
			public HDDSmartData[] SmartData { get; set; }

			private string name;
			private Double temperature;
			private Fan[] fans;
			private Double usedSpace;
			/// <summary>
			/// freeVolume and totalSpace are ulong and cannot be negative. In unchecked ulong
			/// arithmetic, 5 - 10 wraps to 18,446,744,073,709,551,611 instead of giving -5, so
			/// differences between them need care; usedSpace is a separate double that nothing
			/// keeps in step.
			/// </summary>
			private ulong freeVolume;
			private ulong totalSpace;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public double Temperature
			{
				get
				{
					return temperature;
				}
				set
				{
					temperature = value;
				}
			}

			public Fan[] Fans
			{
				get
				{
					return fans;
				}
				set
				{
					fans = value;
				}
			}

			public double UsedSpace
			{
				get
				{
					return usedSpace;
				}
				set
				{
					usedSpace = value;
				}
			}

			public ulong FreeVolume
			{
				get
				{
					return freeVolume;
				}
				set
				{
					freeVolume = value;
				}
			}

			public ulong TotalSpace
			{
				get
				{
					return totalSpace;
				}
				set
				{
					totalSpace = value;
				}
			}
		}

		/// <summary>
		/// Motherboard readings; unlike CPU and GPU, it holds several temperatures as a double
		/// array.
		/// </summary>
		[Serializable()]
		public class MainBoard
		{
			/// <summary>
			/// The BIOS fields are plain strings, so BIOSDate is not parsed into a DateTime here.
			/// </summary>
			public string BIOSDate { get; set; }
			public string BIOSVendor { get; set; }
			public string BIOSVersion { get; set; }

			private string name;
			private Fan[] fans;
			private Double vBat;
			private Double[] temperature;
			private string chipSet;
			private string southBridge;
			/// <summary>
			/// voltageName and voltageValue are two separate string arrays; any pairing of name and
			/// value by index depends on the code that fills both.
			/// </summary>
			private string[] voltageName;
			private string[] voltageValue;

			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			public Fan[] Fans
			{
				get
				{
					return fans;
				}
				set
				{
					fans = value;
				}
			}

			public double VBat
			{
				get
				{
					return vBat;
				}
				set
				{
					vBat = value;
				}
			}

			public double[] Temperature
			{
				get
				{
					return temperature;
				}
				set
				{
					temperature = value;
				}
			}

			public string ChipSet
			{
				get
				{
					return chipSet;
				}
				set
				{
					chipSet = value;
				}
			}

			public string SouthBridge
			{
				get
				{
					return southBridge;
				}
				set
				{
					southBridge = value;
				}
			}

			public string[] VoltageName
			{
				get
				{
					return voltageName;
				}
				set
				{
					voltageName = value;
				}
			}

			public string[] VoltageValue
			{
				get
				{
					return voltageValue;
				}
				set
				{
					voltageValue = value;
				}
			}
		}

		/// <summary>
		/// One memory slot entry, held in RAM.RamSlot.
		/// </summary>
		[Serializable()]
		public class Slot
		{
			public string VDD { get; set; }

			private string manufacturer;
			private string channel;
			private string type;
			/// <summary>
			/// Int64 is the same type as the long that the Capacity property exposes.
			/// </summary>
			private Int64 capacity;

			public string Manufacturer
			{
				get
				{
					return manufacturer;
				}
				set
				{
					manufacturer = value;
				}
			}

			public string Channel
			{
				get
				{
					return channel;
				}
				set
				{
					channel = value;
				}
			}

			public string Type
			{
				get
				{
					return type;
				}
				set
				{
					type = value;
				}
			}

			public long Capacity
			{
				get
				{
					return capacity;
				}
				set
				{
					capacity = value;
				}
			}
		}

		/// <summary>
		/// Memory usage figures, per-slot details, a Top5 array and timing values; Load, UsedMemory
		/// and AvailableMemory are set independently and not derived from each other here.
		/// </summary>
		[Serializable()]
		public class RAM
		{
			public string Frequency { get; set; }

			private Double load;
			private Double usedMemory;
			private Double availableMemory;
			private Slot[] ramSlot;
			private Top5[] rAMtop5;

			/// <summary>
			/// The timings are strings, like Frequency, so comparing them as numbers needs parsing.
			/// </summary>
			private string cASLatency;
			private string rASToCASDelay;
			private string rASPrecharge;
			private string tRAS;

			public double Load
			{
				get
				{
					return load;
				}
				set
				{
					load = value;
				}
			}

			public double UsedMemory
			{
				get
				{
					return usedMemory;
				}
				set
				{
					usedMemory = value;
				}
			}

			public double AvailableMemory
			{
				get
				{
					return availableMemory;
				}
				set
				{
					availableMemory = value;
				}
			}

			public Slot[] RamSlot
			{
				get
				{
					return ramSlot;
				}
				set
				{
					ramSlot = value;
				}
			}

			public Top5[] RAMtop5
			{
				get
				{
					return rAMtop5;
				}
				set
				{
					rAMtop5 = value;
				}
			}

			public string CASLatency
			{
				get
				{
					return cASLatency;
				}
				set
				{
					cASLatency = value;
				}
			}

			public string RASToCASDelay
			{
				get
				{
					return rASToCASDelay;
				}
				set
				{
					rASToCASDelay = value;
				}
			}

			public string RASPrecharge
			{
				get
				{
					return rASPrecharge;
				}
				set
				{
					rASPrecharge = value;
				}
			}

			public string TRAS
			{
				get
				{
					return tRAS;
				}
				set
				{
					tRAS = value;
				}
			}
		}

		/// <summary>
		/// Only const members, which C# makes static and copies into each caller at build time, so
		/// changing a value here needs the callers rebuilt; an instance of Counts carries no data.
		/// </summary>
		[Serializable()]
		public class Counts
		{
			public const int HDDcount = 15;
			public const int GPUcount = 10;
			public const int CPUcount = 5;
			public const int TempratureOfMBcount = 1;
			public const int FanOfMBcount = 2;
			public const int CPUcoreCount = 6;
			public const int GPUfanCount = 11;
			public const int FanOfHDDcount = 16;
		}

		/// <summary>
		/// String constants, also copied into callers at build time; an exact comparison against
		/// "GPU Core" stops matching if a change here alters its case or spacing.
		/// </summary>
		[Serializable()]
		public class Names
		{
			public const string Mainboard = "Mainboard";
			public const string GpuNvidia = "GpuNvidia";
			public const string GpuAti = "GpuAti";

			public const string GPUCore = "GPU Core";
			public const string GPUMemory = "GPU Memory";
			public const string GPUMemoryController = "GPU Memory Controller";
			public const string GPUShader = "GPU Shader";
			public const string GPUVideoEngine = "GPU Video Engine";
			public const string GPU = "GPU";
			public const string GPUfan = "GPU Fan";
			public const string Control = "Control";
			public const string CPU = "CPU";
			public const string HDD = "HDD";
			public const string Load = "Load";
			public const string Temperature = "Temperature";
			public const string Fan = "Fan";
			public const string Clock = "Clock";
			public const string Power = "Power";
			public const string RAM = "RAM";
			public const string Data = "Data";
			public const string Voltage = "Voltage";



		}

		/// <summary>
		/// Root of the snapshot: it aggregates every hardware section plus notification and update
		/// bookkeeping.
		/// </summary>
		[Serializable()]
		public class MyComputer
		{
			/// <summary>
			/// Static, so it is shared by all code in the process, is null until some caller
			/// assigns it, and is not written when an instance is serialized.
			/// </summary>
			public static MyComputer Current { get; set; }
			public KrakenX[] KrakenX_Cooler { get; set; }
			public LumiH7[] LumiH7_Cooler { get; set; }
			public string CAMVersion { get; set; }
			public string IfLapTop { get; set; }


			/// <summary>
			/// The multi-device sections are arrays that stay null until assigned, while MainBoard,
			/// RAM and NetStatus are single objects.
			/// </summary>
			private CPU[] cPUs;
			private GPU[] gPUs;
			private HDD[] hDDs;
			private MainBoard mainBoard;
			private RAM rAM;
			private Disk[] disks;
			private Network netStatus;

			/// <summary>
			/// The notification and product-change fields are plain values; nothing here increments
			/// or resets them.
			/// </summary>
			private int newNotificationCounts;
			private string notificationUpdateTime;
			private int productCountsChanged;
			private bool isProductHotPlug;

			private GridPlus[] gridFanHub;
			private Kraken[] krakenCooler;
			private HuePlus[] huePlusLed;

			/// <summary>
			/// Starts as DateTime.MinValue until set.
			/// </summary>
			private DateTime lastUpdateTime;

			private string regionName;


			public CPU[] CPUs
			{
				get
				{
					return cPUs;
				}
				set
				{
					cPUs = value;
				}
			}

			public GPU[] GPUs
			{
				get
				{
					return gPUs;
				}
				set
				{
					gPUs = value;
				}
			}

			public HDD[] HDDs
			{
				get
				{
					return hDDs;
				}
				set
				{
					hDDs = value;
				}
			}

			public MainBoard MainBoard
			{
				get
				{
					return mainBoard;
				}
				set
				{
					mainBoard = value;
				}
			}

			public RAM RAM
			{
				get
				{
					return rAM;
				}
				set
				{
					rAM = value;
				}
			}

			public Disk[] Disks
			{
				get
				{
					return disks;
				}
				set
				{
					disks = value;
				}
			}

			public Network NetStatus
			{
				get
				{
					return netStatus;
				}
				set
				{
					netStatus = value;
				}
			}

		
			public int NewNotificationCounts
			{
				get
				{
					return newNotificationCounts;
				}
				set
				{
					newNotificationCounts = value;
				}
			}

			public string NotificationUpdateTime
			{
				get
				{
					return notificationUpdateTime;
				}
				set
				{
					notificationUpdateTime = value;
				}
			}

			public int ProductCountsChanged
			{
				get
				{
					return productCountsChanged;
				}
				set
				{
					productCountsChanged = value;
				}
			}

			public bool IsProductHotPlug
			{
				get
				{
					return isProductHotPlug;
				}
				set
				{
					isProductHotPlug = value;
				}
			}

			public GridPlus[] GridFanHub
			{
				get
				{
					return gridFanHub;
				}
				set
				{
					gridFanHub = value;
				}
			}

			public Kraken[] KrakenCooler
			{
				get
				{
					return krakenCooler;
				}
				set
				{
					krakenCooler = value;
				}
			}

			public HuePlus[] HuePlusLed
			{
				get
				{
					return huePlusLed;
				}
				set
				{
					huePlusLed = value;
				}
			}

			public DateTime LastUpdateTime
			{
				get
				{
					return lastUpdateTime;
				}
				set
				{
					lastUpdateTime = value;
				}
			}

			public string RegionName
			{
				get
				{
					return regionName;
				}
				set
				{
					regionName = value;
				}
			}
		}

		/// <summary>
		/// One SMART attribute row. Every field, including ID, Value, Worst and Thres, is a string,
		/// so ordering or threshold checks need the caller to parse them first.
		/// </summary>
		[Serializable()]
		public class HDDSmartData
		{
			public string Firmware { get; set; }
			public string ID { get; set; }
			public string Description { get; set; }
			public string RawValue { get; set; }
			public string Worst { get; set; }
			public string Value { get; set; }
			public string Thres { get; set; }
			public string Physical { get; set; }
		}
}
