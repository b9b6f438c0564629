/*
 * Members mirror WMI class names; win32_DiskDrive alone starts lowercase, so its ToString text
 * breaks the Win32_ pattern.
 */
namespace RalteTec.WpfForm.ViewModel
{
    /// <summary>
    /// 查询的系统信息类别
    /// </summary>
    public enum WindowsAPIType
    {
        Win32_PhysicalMemory,
        Win32_Processor,
        win32_DiskDrive,
        Win32_ComputerSystemProduct,
        Win32_DesktopMonitor,
        Win32_VideoController,
        Win32_OperatingSystem
    }
}
