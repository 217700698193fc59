/*
 * Builds and fills a two-column table for the mainboard, with a title label and a value label per
 * row kept in two parallel lists. BuildMainboard makes one model row plus one row per temperature,
 * fan and voltage, then fills the titles and values. Later calls rewrite only the labels, in the
 * fixed order model, temperatures, fans, voltages. Both fill methods write no further than the
 * rows that were built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The motherboard section of the ADVANCED view.
    /// </summary>
    public partial class V2AdvancedMotherboard : UserControl
    {
        /// <summary>
        /// Parallel to _values: index i of both lists is the same row.
        /// </summary>
        private readonly List<Label> _titles = new List<Label>();
        private readonly List<Label> _values = new List<Label>();

        public V2AdvancedMotherboard()
        {
            InitializeComponent();
        }

        /// <summary>Makes one row for the model and for each temperature, fan and voltage the board reports.</summary>
        public void BuildMainboard(MyComputer data)
        {
            // Rows and both lists are cleared first, so a null board leaves an empty table, and
            // the fill methods then return early on the empty lists.
            DetailPanel.Children.Clear();
            _titles.Clear();
            _values.Clear();
            if (data == null || data.MainBoard == null)
                return;

            MainBoard board = data.MainBoard;
            // For example, 3 temperatures, 2 fans and 4 voltages give 1 + 3 + 2 + 4 = 10 rows; a
            // null array counts as 0.
            int rows = 1 + (board.Temperature?.Length ?? 0) + (board.Fans?.Length ?? 0) + (board.VoltageValue?.Length ?? 0);
            for (int i = 0; i < rows; i++)
            {
                var row = new Grid { Height = 32 };
                row.ColumnDefinitions.Add(new ColumnDefinition());
                row.ColumnDefinitions.Add(new ColumnDefinition());
                var title = new Label();
                var value = new Label();
                Grid.SetColumn(value, 1);
                row.Children.Add(title);
                row.Children.Add(value);
                _titles.Add(title);
                _values.Add(value);
                DetailPanel.Children.Add(row);
            }

            // Titles are filled before values, and each method rebuilds its texts from data.
            ChangeLanguage(data);
            UpdateAdvancedMotherboardData(data);
        }

        public void UpdateAdvancedMotherboardData(MyComputer data)
        {
            try
            {
                // Does nothing before BuildMainboard has made rows.
                if (data.MainBoard == null || _values.Count == 0)
                    return;

                MainBoard board = data.MainBoard;
                var texts = new List<string> { board.Name };
                // Null arrays count as empty, so each text still lines up with its row in the
                // order model, temperatures, fans, voltages.
                foreach (double t in board.Temperature ?? new double[0])
                    texts.Add(CommonMethod.DegreeString(Math.Round(t, 0)));
                foreach (Fan fan in board.Fans ?? new Fan[0])
                    texts.Add(CommonMethod.IsDataExist(Math.Round(fan.Speed, 0), " RPM"));
                foreach (string v in board.VoltageValue ?? new string[0])
                    texts.Add(v == null || v == "-1" ? "N/A" : v + " V");

                // If the board now reports more readings than there are rows, the extras are
                // dropped; for example, with 10 rows the 11th text is not shown. With fewer
                // readings, the last rows keep their old text.
                for (int i = 0; i < texts.Count && i < _values.Count; i++)
                    _values[i].Content = texts[i];
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        public void ChangeLanguage(MyComputer data)
        {
            // The section title is set even when there is no board.
            MotherboardTitleText.Content = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo);
            if (data == null || data.MainBoard == null || _titles.Count == 0)
                return;

            MainBoard board = data.MainBoard;
            string temperature = MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);
            string fan = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo);
            var texts = new List<string> { MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo) };
            for (int i = 0; i < (board.Temperature?.Length ?? 0); i++)
                texts.Add(temperature + " #" + (i + 1));
            for (int i = 0; i < (board.Fans?.Length ?? 0); i++)
                texts.Add(fan + " #" + (i + 1));
            for (int i = 0; i < (board.VoltageValue?.Length ?? 0); i++)
                texts.Add(board.VoltageName != null && i < board.VoltageName.Length ? board.VoltageName[i] : "");

            for (int i = 0; i < texts.Count && i < _titles.Count; i++)
                _titles[i].Content = texts[i];
        }
    }
}
