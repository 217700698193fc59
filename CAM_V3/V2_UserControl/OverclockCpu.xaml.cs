/*
 * Runs a WPF panel for CPU overclocking. It fetches limits and defaults from a ServerConnection
 * once, then builds one ratio slider per CPU entry, an all-core slider and a base-clock slider. A
 * working copy of the settings is edited by those sliders, the profile arrows and the auto-start
 * box. After each edit, the working copy is compared with the shared saved settings in
 * OverclockPage to enable or disable the save button. Saving copies the working copy into the
 * shared settings and sends it to the server, showing a reboot prompt first if the base clock
 * differs. NotifyUpdate must run before most edit handlers, because it creates the working copy
 * they write into.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    using static CAMV2.SetGraph2;
    /// <summary>
    /// OverclockCpu.xaml 的互動邏輯
    /// </summary>
    public partial class OverclockCpu : UserControl
    {
        /// <summary>
        /// ReSetCoreRatio reads this as the index of the per-core slider that changed. It is
        /// static, so every instance of this control shares it.
        /// </summary>
        public static int CoreIndex = 0;

        private ServerConnection _connection;

        /// <summary>
        /// Working copy edited by the UI and compared against OverclockPage.CpuOverclokSettings. It
        /// stays null until the first NotifyUpdate.
        /// </summary>
        private CpuOverclockStructure _tempSetting = null;
        /// <summary>
        /// One control per entry in MyComputer.CPUs. It is null until InitialUI finishes setup, and
        /// the ratio handlers check that before doing anything.
        /// </summary>
        private OverclockCpuCoreRatio[] _cpuCoreRatioControl;

        /// <summary>
        /// Defaults fetched once from the server. They are the source for the Normal profile, for
        /// the ±2 offsets of profiles 2 and 3, and for the reset button.
        /// </summary>
        private CpuOverclockStructure _defaultSetting;
        
        /// <summary>
        /// Cleared at the start of InitialUI, before any await, so a second call skips setup. While
        /// true, IsChanged returns false and OcDisableButton does nothing.
        /// </summary>
        public bool IsFirstRun = true;
        /// <summary>
        /// Profile currently shown, always clamped to 0..3 (Normal, Manual, Energy, Performance by
        /// panel name). It may differ from the saved ModeIndex until the user saves.
        /// </summary>
        private int _profileIndex = 0;

        /// <summary>
        /// comput cpu core count
        /// </summary>
        private int _coreCount = 0;

        /// <summary>
        /// Set only after the sliders are built. It stays false when the server reports no limits
        /// or overclocking disabled.
        /// </summary>
        public bool IsCpuComputerDataReady = false;

        public OverclockCpu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exceptions inside this async void method are caught and posted, so none reach the
        /// caller. Both server requests finish before any control is touched.
        /// </summary>
        public async void InitialUI(MyComputer data, ServerConnection connection)
        {
            try
            {
                if (IsFirstRun)
                {
                    IsFirstRun = false;
                    _connection = connection;
                    
                    // Limits come first because a null or disabled result hides the CPU tab and
                    // page and returns early. In that case IsFirstRun is already false, so setup
                    // is never retried.
                    CpuOverlockData limitData = await _connection.Get<CpuOverlockData>("GetCpuOverclockLimit");
                    _defaultSetting = await _connection.Get<CpuOverclockStructure>("GetCpuOverclockDefault");

                    if (limitData == null)
                    {
                        MainWindow.TuningPage.OverClockPage.CpuTab.Visibility = Visibility.Collapsed;
                        MainWindow.TuningPage.OverClockPage.CpuOverClockPage.Visibility = Visibility.Collapsed;
                        return;
                    }

                    if (!limitData.IsEnable)
                    {
                        MainWindow.TuningPage.OverClockPage.CpuTab.Visibility = Visibility.Collapsed;
                        MainWindow.TuningPage.OverClockPage.CpuOverClockPage.Visibility = Visibility.Collapsed;
                        return;
                    }
                    this._coreCount = data.CPUs.Length;

                    //core ratio
                    Ratio0.RatioSlider.ValueChanged -= Ratio0_ValueChanged;
                    // Removing the handler before adding it keeps it attached exactly once. The
                    // Value set a few lines down raises this handler, but _cpuCoreRatioControl is
                    // still null then, so nothing is written.
                    Ratio0.RatioSlider.ValueChanged += Ratio0_ValueChanged;
                    Ratio0.RatioSlider.Minimum = limitData.CoreRatioMin;
                    Ratio0.RatioSlider.Maximum = limitData.CoreRatioMax;
                    Ratio0.MinValue.Content = limitData.CoreRatioMin.ToString() + "x";
                    Ratio0.MaxValue.Content = limitData.CoreRatioMax.ToString() + "x";
                    Ratio0.RatioSlider.Value = limitData.CoreRatioDefault;
                    // Index -1 marks the all-core slider apart from per-core sliders, which get 0
                    // and up.
                    Ratio0.Index = -1;
                    Ratio0.Title.Content = "CPU Ratio";

                    //base clock
                    if (limitData.ReferenceClockMax != 0.0)
                    {
                        // Shown only when the server gives a nonzero upper bound, with a 0.01 step
                        // that matches the two-decimal rounding in BlockFrequency_ValueChanged.
                        BlockFrequency.RatioSlider.ValueChanged -= BlockFrequency_ValueChanged;
                        BlockFrequency.RatioSlider.ValueChanged += BlockFrequency_ValueChanged;
                        BlockFrequency.RatioSlider.Minimum = limitData.ReferenceClockMin;
                        BlockFrequency.RatioSlider.Maximum = limitData.ReferenceClockMax;
                        BlockFrequency.RatioSlider.TickFrequency = 0.01;
                        BlockFrequency.MinValue.Content = limitData.ReferenceClockMin.ToString();
                        BlockFrequency.MaxValue.Content = limitData.ReferenceClockMax.ToString();
                        BlockFrequency.Index = -1;
                        BlockFrequency.Title.Content = "Block Frequency";
                        BlockFrequency.IsCoreRatio = false;
                    }
                    else
                        BlockFrequency.Visibility = Visibility.Collapsed;

                    _cpuCoreRatioControl = new OverclockCpuCoreRatio[data.CPUs.Length];

                    for (int i = 0; i < data.CPUs.Length; i++)
                    {
                        _cpuCoreRatioControl[i] = new OverclockCpuCoreRatio();
                        _cpuCoreRatioControl[i].MinValue.Content = limitData.CoreRatioMin.ToString() + "x";
                        _cpuCoreRatioControl[i].MaxValue.Content = limitData.CoreRatioMax.ToString() + "x";
                        _cpuCoreRatioControl[i].RatioSlider.Minimum = limitData.CoreRatioMin;
                        _cpuCoreRatioControl[i].RatioSlider.Maximum = limitData.CoreRatioMax;
                        _cpuCoreRatioControl[i].Index = i;
                        // Titles are 1-based for display: index 0 becomes "Core 1 Ratio".
                        _cpuCoreRatioControl[i].Title.Content = "Core " + (i + 1).ToString() + " Ratio";

                        // Unsubscribe-then-subscribe, as with Ratio0, so each control triggers
                        // ReSetCoreRatio only once per change.
                        _cpuCoreRatioControl[i].RatioValueChange -= ReSetCoreRatio;
                        _cpuCoreRatioControl[i].RatioValueChange += ReSetCoreRatio;

                        CoreRatioPanel.Children.Add(_cpuCoreRatioControl[i]);
                    }

                    IsCpuComputerDataReady = true;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        

        public void UpdateView(MyComputer data)
        {
        }

        /// <summary>
        /// Loads a settings snapshot (from the server or the defaults) into the working copy and
        /// refreshes the UI. UpdateSetting must come first, because ModeChangeSlider reads
        /// _tempSetting.ModeIndex.
        /// </summary>
        public void NotifyUpdate(CpuOverclockStructure data)
        {
            try
            {
                UpdateSetting(ref _tempSetting, data);
                _profileIndex = data.ModeIndex;
                AutoStartCheckbox.IsChecked = data.IsAutoStart;
                ChangeProfileIndex();
                CheckCoreRatio0();
                // Setting the slider raises BlockFrequency_ValueChanged. That handler writes the
                // value back into _tempSetting rounded to two decimals, e.g. 100.126 becomes
                // 100.13.
                BlockFrequency.RatioSlider.Value = (double)data.ReferenceClock;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Replaces the referenced variable with a new object and deep-clones the CoreRatio array,
        /// so later edits to either side do not leak into the other. If building the object throws,
        /// the reference keeps its old value.
        /// </summary>
        public void UpdateSetting(ref CpuOverclockStructure setting, CpuOverclockStructure data)
        {
            try
            {
                setting = new CpuOverclockStructure
                {
                    IsAllowed = data.IsAllowed,
                    IsAutoStart = data.IsAutoStart,
                    CoreRatio = DeepCloneHelper.DeepClone(data.CoreRatio),
                    ModeIndex = data.ModeIndex,
                    ReferenceClock = data.ReferenceClock,
                    UpdateDate = data.UpdateDate,
                };
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Applies a per-core slider change in the Manual profile only. Cores before CoreIndex are
        /// raised to at least its value and cores after it are lowered to at most it, so ratios
        /// never rise with the core index. Example: ratios [40,38,36] with core index 1 moved to 41
        /// gives core 0 raised to 41 and core 2 left at 36, so [41,41,36].
        /// </summary>
        private void ReSetCoreRatio()
        {
            try
            {
                if (_cpuCoreRatioControl != null && _profileIndex == 1)
                {
                    // The stored ratio is rounded to a whole number, e.g. 40.6 becomes 41. The
                    // neighbour comparisons below still use the unrounded slider value.
                    double value = Math.Round(_cpuCoreRatioControl[CoreIndex].RatioSlider.Value, 0);
                    _tempSetting.CoreRatio[CoreIndex] = (decimal)value;
                    for (int i = 0; i < _coreCount; i++)
                    {
                        if (i < CoreIndex)
                        {
                            if (_cpuCoreRatioControl[i].RatioSlider.Value < _cpuCoreRatioControl[CoreIndex].RatioSlider.Value)
                            {
                                _cpuCoreRatioControl[i].Value = value;
                                _cpuCoreRatioControl[i].RatioSlider.Value = _cpuCoreRatioControl[CoreIndex].RatioSlider.Value;
                                _tempSetting.CoreRatio[i] = (decimal)value;
                            }
                        }
                        else if (i > CoreIndex)
                        {
                            if (_cpuCoreRatioControl[i].RatioSlider.Value > _cpuCoreRatioControl[CoreIndex].RatioSlider.Value)
                            {
                                _cpuCoreRatioControl[i].Value = value;
                                _cpuCoreRatioControl[i].RatioSlider.Value = _cpuCoreRatioControl[CoreIndex].RatioSlider.Value;
                                _tempSetting.CoreRatio[i] = (decimal)value;
                            }
                        }
                    }
                    OcDisableButton(IsChanged());
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// In the Manual profile, the all-core slider overwrites every core's control and
        /// working-copy ratio with its value rounded to a whole number. In other profiles it only
        /// moves itself.
        /// </summary>
        private void Ratio0_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (_cpuCoreRatioControl != null && _profileIndex == 1)
                {
                    double value = Math.Round(Ratio0.RatioSlider.Value, 0);
                    for (int i = 0; i < _coreCount; i++)
                    {
                        _cpuCoreRatioControl[i].Value = value;
                        _cpuCoreRatioControl[i].RatioSlider.Value = value;
                        _tempSetting.CoreRatio[i] = (decimal)value;
                    }
                    OcDisableButton(IsChanged());
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        private void BlockFrequency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Guarded because InitialUI and ModeChangeSlider can move this slider before
                // NotifyUpdate has created the working copy. Unlike the ratio handlers, this one
                // writes in every profile.
                if (_tempSetting != null)
                {
                    _tempSetting.ReferenceClock = (decimal)Math.Round(BlockFrequency.RatioSlider.Value, 2);
                    OcDisableButton(IsChanged());
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        private void LeftProfileBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Steps left and stops at profile 0. The working copy's ModeIndex follows the
                // shown profile, so switching profiles counts as a change until saved.
                _profileIndex--;
                if (_profileIndex <= 0)
                    _profileIndex = 0;

                _tempSetting.ModeIndex = _profileIndex;
                ChangeProfileIndex();
                OcDisableButton(IsChanged());
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        private void RightProfileBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Steps right and stops at profile 3, the last one.
                _profileIndex++;
                if (_profileIndex >= 3)
                    _profileIndex = 3;

                _tempSetting.ModeIndex = _profileIndex;
                ChangeProfileIndex();
                OcDisableButton(IsChanged());
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Hides all profile panels, then shows the one for _profileIndex. The mask covering the
        /// manual sliders is lifted only for profile 1.
        /// </summary>
        private void ChangeProfileIndex()
        {
            //close all panel
            NormalProfile.Visibility = Visibility.Collapsed; ;
            ManualProfile.Visibility = Visibility.Collapsed; ;
            ManualMask.Visibility = Visibility.Visible;
            EnergyProfile.Visibility = Visibility.Collapsed; ;
            PerformanceProfile.Visibility = Visibility.Collapsed; ;

            try
            {
                switch (_profileIndex)
                {
                    case 0:
                        NormalProfile.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        ManualProfile.Visibility = Visibility.Visible;
                        ManualMask.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        EnergyProfile.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        PerformanceProfile.Visibility = Visibility.Visible;
                        break;
                }
                // ChangeSelected marks the saved profile, not the one shown. ModeChangeSlider then
                // moves the sliders to match the working copy's mode.
                ChangeSelected();
                ModeChangeSlider();
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Shows the "selected" marker for the profile held in the shared saved settings. After
        /// browsing with the arrows, the marker can therefore sit on a different profile than the
        /// visible panel.
        /// </summary>
        private void ChangeSelected()
        {
            NormalProfileSelected.Visibility = Visibility.Collapsed;
            ManualProfileSelected.Visibility = Visibility.Collapsed;
            EnergyProfileSelected.Visibility = Visibility.Collapsed;
            PerformanceProfileSelected.Visibility = Visibility.Collapsed;

            try
            {
                switch (OverclockPage.CpuOverclokSettings.ModeIndex)
                {
                    case 0:
                        NormalProfileSelected.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        ManualProfileSelected.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        EnergyProfileSelected.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        PerformanceProfileSelected.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Moves sliders to the values implied by the mode. Outside Manual, the ratio handlers
        /// ignore these moves, so the working copy's CoreRatio keeps its last manual values and
        /// only ModeIndex changes.
        /// </summary>
        private void ModeChangeSlider()
        {
            try
            {
                if (_tempSetting.ModeIndex == 0)
                {
                    Ratio0.RatioSlider.Value = (double)_defaultSetting.CoreRatio[0];
                    for (int i = 0; i < _cpuCoreRatioControl.Length; i++)
                    {
                        _cpuCoreRatioControl[i].RatioSlider.Value = (double)_defaultSetting.CoreRatio[i];
                    }
                    // This does reach the working copy: BlockFrequency_ValueChanged is not gated
                    // by profile, so choosing Normal resets _tempSetting.ReferenceClock to the
                    // default.
                    BlockFrequency.RatioSlider.Value = (double)_defaultSetting.ReferenceClock;
                }
                else if (_tempSetting.ModeIndex == 1)
                {
                    for (int i = 0; i < _cpuCoreRatioControl.Length; i++)
                    {
                        // Manual restores the user's own per-core ratios from the working copy and
                        // leaves the all-core slider where it is.
                        _cpuCoreRatioControl[i].RatioSlider.Value = (double)_tempSetting.CoreRatio[i];
                    }
                }
                else if (_tempSetting.ModeIndex == 2)
                {
                    // Energy is two steps below each default ratio, e.g. 40 becomes 38.
                    // Performance is two above, giving 42. Unlike modes 0 and 1, these loops are
                    // bounded by the default array's length, not by the control count.
                    Ratio0.RatioSlider.Value = (double)(_defaultSetting.CoreRatio[0] - 2);
                    for (int i = 0; i < _defaultSetting.CoreRatio.Length; i++)
                    {
                        _cpuCoreRatioControl[i].Value = (double)(_defaultSetting.CoreRatio[i] - 2);
                        _cpuCoreRatioControl[i].RatioSlider.Value = (double)(_defaultSetting.CoreRatio[i] - 2);
                    }
                }
                else if (_tempSetting.ModeIndex == 3)
                {

                    Ratio0.RatioSlider.Value = (double)(_defaultSetting.CoreRatio[0] + 2);
                    for (int i = 0; i < _defaultSetting.CoreRatio.Length; i++)
                    {
                        _cpuCoreRatioControl[i].Value = (double)(_defaultSetting.CoreRatio[i] + 2);
                        _cpuCoreRatioControl[i].RatioSlider.Value = (double)(_defaultSetting.CoreRatio[i] + 2);
                    }
                }
                
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }
        
        /// <summary>
        /// If every core control holds the same value, the all-core slider is moved to match. With
        /// a single core the loop is skipped, so the flag stays true.
        /// </summary>
        private void CheckCoreRatio0()
        {
            try
            {
                bool flag = true;
                for (int i = 0; i < _coreCount - 1; i++)
                {
                    if (_cpuCoreRatioControl[i].Value != _cpuCoreRatioControl[i + 1].Value) flag = false;
                }

                if (flag)
                {
                    Ratio0.RatioSlider.Value = _cpuCoreRatioControl[0].Value;
                }

            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        private void AutoStartCheckbox_Click(object sender, RoutedEventArgs e)
        {
            // The nullable IsChecked is cast directly, and the change is compared against the
            // saved value right away.
            _tempSetting.IsAutoStart = (bool)AutoStartCheckbox.IsChecked;
            OcDisableButton(IsChanged());
        }


        /// <summary>
        /// Reports whether the working copy differs from the shared saved settings in auto-start,
        /// mode, reference clock or any core ratio. It also returns false during first run or when
        /// a comparison throws.
        /// </summary>
        public bool IsChanged()
        {
            try
            {
                if (IsFirstRun) return false;

                if (OverclockPage.CpuOverclokSettings.IsAutoStart != _tempSetting.IsAutoStart)
                    return true;

                if (OverclockPage.CpuOverclokSettings.ModeIndex != _tempSetting.ModeIndex)
                    return true;

                if (OverclockPage.CpuOverclokSettings.ReferenceClock != _tempSetting.ReferenceClock)
                    return true;
                
                // Bounded by the number of core controls, so both CoreRatio arrays are read only
                // up to that count.
                for (int i = 0; i < _cpuCoreRatioControl.Length; i++)
                {
                    if (OverclockPage.CpuOverclokSettings.CoreRatio[i] != _tempSetting.CoreRatio[i])
                        return true;
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
            return false;
        }

        /// <summary>
        /// Despite the name, true enables the save button. It also swaps the button's style between
        /// the EnableButton and DisableButton resources.
        /// </summary>
        public void OcDisableButton(bool isEnable)
        {
            try
            {
                if (IsFirstRun) return;

                SaveChangeButton.IsEnabled = isEnable;
                SaveChangeButton.Style = isEnable ? (Style)Resources["EnableButton"] : (Style)Resources["DisableButton"];
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        private void SetChangeToSetting()
        {
            try
            {
                // Stamps the save time in UTC. UpdateSetting then gives the shared settings their
                // own copy, so later edits to _tempSetting stay pending until the next save.
                _tempSetting.UpdateDate = DateTime.UtcNow;
                UpdateSetting(ref OverclockPage.CpuOverclokSettings, _tempSetting);
                // Runs after the copy so ChangeSelected moves the "selected" marker to the newly
                // saved mode.
                ChangeProfileIndex();
                _connection.Invoke("SetCpuOverClock", OverclockPage.CpuOverclokSettings);
                // Called after the copy, so IsChanged now finds no difference and the save button
                // is disabled.
                OcDisableButton(IsChanged());
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }


        private void SaveChangeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A base-clock change needs confirmation, so the reboot mask is shown instead of
            // applying. The slider value is rounded the same way as the stored value, so an
            // unchanged clock never prompts.
            if (OverclockPage.CpuOverclokSettings.ReferenceClock != (decimal)Math.Round(BlockFrequency.RatioSlider.Value, 2))
            {
                RebootMask.Visibility = Visibility.Visible;
            }
            else
                SetChangeToSetting();
        }

        private void SetToDefaultButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_defaultSetting != null)
                {
                    // Loads the defaults into the working copy and UI, then saves them, using the
                    // same reboot check as the save button.
                    NotifyUpdate(_defaultSetting);
                    if (OverclockPage.CpuOverclokSettings.ReferenceClock != (decimal)Math.Round(BlockFrequency.RatioSlider.Value, 2))
                    {
                        RebootMask.Visibility = Visibility.Visible;
                        return;
                    }
                    SetChangeToSetting();
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Confirming the reboot prompt applies the pending working copy.
        /// </summary>
        private void RebootYes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RebootMask.Visibility = Visibility.Collapsed;
            SetChangeToSetting();
        }

        /// <summary>
        /// Declining only hides the prompt. The pending edits stay in _tempSetting, and the save
        /// button stays enabled.
        /// </summary>
        private void RebootNo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RebootMask.Visibility = Visibility.Collapsed;
        }

        public void ChangeLanguage()
        {

        }


    }
}
