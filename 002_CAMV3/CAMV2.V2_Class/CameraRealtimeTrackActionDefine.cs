namespace CAMV2.V2_Class
{
    /// <summary>Tracked pages.</summary>
    public enum CameraRealtimeTrackActionDefine
    {
    }
}
