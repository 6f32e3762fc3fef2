namespace Service.CommonConstants
{
    /// <summary>
    /// The connection kinds devAttach returns. 0 also stands for a failed notification setup.
    /// </summary>
    public enum DeviceConnectionMode
    {
        CONNECT_UNSUPPORT = 0,
        CONNECT_BULK = 1,
        CONNECT_HID = 2
    }
}
