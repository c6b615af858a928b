namespace Obneza.SystemConfiguration
{
    /// <summary>
    /// The makes of electronic scale that FrmElectronicScale reads.
    /// </summary>
    public enum EnumElectronScale
    {
        舜华,
        佳铂,
        中崎,
        顶尖OS2X
    }
}
