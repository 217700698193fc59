namespace CAMV2.V2_Class
{
    /// <summary>Tracked pages (indexes into CAMTrackerHelper.AllSpendAction).</summary>
    public enum CameraRealtimeTrackActionDefine
    {
        /// <summary>
        /// These values are used as list indexes, so renumbering changes which tracked entry they
        /// select.
        /// </summary>
        Dashboard = 9,
        LightingPage = 21,
        LightingPageHuePlus = 29
    }
}
