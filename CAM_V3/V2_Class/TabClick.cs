/*
 * Counts how often each of seven UI tabs is opened, per logged-in account, and keeps the counts in
 * one remote storage table row reached over an HTTP API. A click is counted at most once per tab
 * in a window of more than nine minutes; the last counted time of each tab is kept in a private
 * field. When a click passes that check, Click reads the account's row through TableRow, adds one
 * to that tab's counter and writes all seven counters back. The write is an insert or a replace,
 * chosen by whether the last read found a row.
 */
namespace CAMV2.V2_Class {
  using Microsoft.WindowsAzure.Storage.Table;
  using System;
  public class TabClick {
    /// <summary>
    /// Each last-counted time starts ten minutes in the past, so the first click on any tab passes
    /// the more-than-nine-minutes check in Click.
    /// </summary>
    private DateTime _dashBoard = DateTime.Now.AddMinutes(-10D);

    public DateTime DashBoard {
      get {
        return this._dashBoard;
      }
    }

    private DateTime _specs = DateTime.Now.AddMinutes(-10D);

    public DateTime Specs {
      get {
        return this._specs;
      }
    }

    private DateTime _fps = DateTime.Now.AddMinutes(-10D);

    public DateTime Fps {
      get {
        return this._fps;
      }
    }

    private DateTime _overClock = DateTime.Now.AddMinutes(-10D);

    public DateTime OverClock {
      get {
        return this._overClock;
      }
    }

    private DateTime _kraken = DateTime.Now.AddMinutes(-10D);

    public DateTime Kraken {
      get {
        return this._kraken;
      }
    }

    private DateTime _grid = DateTime.Now.AddMinutes(-10D);

    public DateTime Grid {
      get {
        return this._grid;
      }
    }

    private DateTime _huePlus = DateTime.Now.AddMinutes(-10D);

    public DateTime HuePlus {
      get {
        return this._huePlus;
      }
    }

    /// <summary>
    /// Set to true by TableRow when the query finds no row for the account; Click reads it to
    /// choose insert over replace, then sets it back to false after inserting.
    /// </summary>
    private bool _newRecord = false;

    public TabClick.CamTabClick TableRow {
      get {
        // Single quotes are doubled in the filter so the account can sit inside the quoted string
        // literal.
        System.Collections.Generic.Dictionary<string, string> tableFilter_ = new System.Collections.Generic.Dictionary<string, string>
              {
                  { "storage", "CAM_APP_DATA_USER" },
                  { "table", "CamTabClick"},
                  { "filter", String.Format("PartitionKey eq '{0}'", CAMV2.Hardware.Detect.LoginAccountAPI.Account.Replace(".", "-dot-").Replace("@", "-at-").Replace("'", "''"))}
              };

        string result = CAMV2.Hardware.Detect.AzureCloud.AzureStorage_API(tableFilter_, "https://apin.garvanor.example/v1/table/query", CAMV2.Hardware.Detect.AzureCloud.getToken());
        System.Collections.Generic.List<TabClick.CamTabClick> list = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<TabClick.CamTabClick>>(result);
        if (list == null || list.Count == 0) {
          this._newRecord = true;
          return new TabClick.CamTabClick(CAMV2.Hardware.Detect.LoginAccountAPI.Account.Replace(".", "-dot-").Replace("@", "-at-"));
        }
        return list[0];
      }
    }

    /// <summary>
    /// The tab name must match both a counter field name and a switch case, for example
    /// "OverClock". An empty name or one with no field throws, and the outer catch reports it.
    /// </summary>
    public void Click(string tab, DateTime Now) {
      try {
        if (!CAMV2.Hardware.Detect.LoginAccountAPI.IfAnyAccountLogin)
          return;
        var tabType = this.GetType();
        // The field name is built as "_" plus the tab name with its first letter lowered, so
        // "HuePlus" looks up "_huePlus".
        var tabField = tabType.GetField(("_" + tab[0].ToString().ToLower() + tab.Substring(1)), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // The gap must be more than nine minutes. Last counted at 12:00, a click at 12:09:30 is
        // 9.5 minutes later and is counted; a click at 12:08 is skipped.
        if ((Now - (DateTime)tabField.GetValue(this)).TotalMinutes > 9) {
          try {
            // The time is stored before the remote write, so a failed write still blocks counting
            // that tab until the window passes.
            tabField.SetValue(this, Now);
          }
          catch( Exception ex ) {
            CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
          }


          try {
            TabClick.CamTabClick camTabClick;
            lock( camTabClick = this.TableRow ) {
              // The counter is added to the row from this second read, and that row is the one
              // written back.
              var tabRecord = this.TableRow;
              switch( tab ) {
                case "DashBoard":
                  tabRecord.DashBoard++;
                  break;
                case "Specs":
                  tabRecord.Specs++;
                  break;
                case "Fps":
                  tabRecord.Fps++;
                  break;
                case "OverClock":
                  tabRecord.OverClock++;
                  break;
                case "Kraken":
                  tabRecord.Kraken++;
                  break;
                case "Grid":
                  tabRecord.Grid++;
                  break;
                case "HuePlus":
                  tabRecord.HuePlus++;
                  break;
              }

              // All seven counters are sent as "int" properties, so the write carries the whole
              // row and not only the changed counter.
              System.Collections.Generic.List<CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty> tableProperties = new System.Collections.Generic.List<Hardware.Detect.AzureCloud.AzureTableProperty> {
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("DashBoard", "int", tabRecord.DashBoard.ToString()),
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("Specs", "int", tabRecord.Specs.ToString()),
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("Fps", "int", tabRecord.Fps.ToString()),
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("OverClock", "int", tabRecord.OverClock.ToString()),
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("Kraken", "int", tabRecord.Kraken.ToString()),
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("Grid", "int", tabRecord.Grid.ToString()),
                new CAMV2.Hardware.Detect.AzureCloud.AzureTableProperty("HuePlus", "int", tabRecord.HuePlus.ToString())
              };
              var azureProperties = CAMV2.Hardware.Detect.AzureCloud.AzureStorage_BuildProperties(tableProperties);
              string storageName = "CAM_APP_DATA_USER";
              string tableName = "CamTabClick";

              if( this._newRecord ) {
                var tableInsert = new System.Collections.Generic.Dictionary<string, string> {
                  {"storage", storageName},{"table", tableName},{"partitiokey", tabRecord.PartitionKey},{"rowkey", tabRecord.RowKey},{"properties", azureProperties},{"action", "insert" }
                };
                var result = CAMV2.Hardware.Detect.AzureCloud.AzureStorage_API(tableInsert, "https://apin.garvanor.example/v1/table/insert", CAMV2.Hardware.Detect.AzureCloud.getToken());
                this._newRecord = false;
              } else {
                // Replace uses the same endpoint as insert and differs only in the "action" value.
                var tableReplace = new System.Collections.Generic.Dictionary<string, string> {
                  {"storage", storageName},{"table", tableName},{"partitiokey", tabRecord.PartitionKey},{"rowkey", tabRecord.RowKey},{"properties", azureProperties},{"action", "replace" }
                };
                var result = CAMV2.Hardware.Detect.AzureCloud.AzureStorage_API(tableReplace, "https://apin.garvanor.example/v1/table/insert", CAMV2.Hardware.Detect.AzureCloud.getToken());
              }
            }
          }
          catch( Exception ex ) {
            CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
          }

        }

      }

      catch( Exception ex ) {
        CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
      }
    }

    /// <summary>
    /// One row per account: PartitionKey holds the account key and RowKey is always "Click".
    /// </summary>
    public class CamTabClick : TableEntity {

      /// <summary>
      /// Json.NET uses this parameterless constructor when it deserializes query results;
      /// PartitionKey and the counters come from the JSON.
      /// </summary>
      public CamTabClick() {
        this.RowKey = "Click";
      }

      public CamTabClick(string Account) {
        this.PartitionKey = Account;
        this.RowKey = "Click";
      }

      public int DashBoard {
        get; set;
      }
      public int Specs {
        get; set;
      }

      public int Fps {
        get; set;
      }

      public int OverClock {
        get; set;
      }

      public int Kraken {
        get; set;
      }

      public int Grid {
        get; set;
      }

      public int HuePlus {
        get; set;
      }
    }

  }
}
