namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// An object that writes itself to a CyBinaryWriter and reads itself back from a
    /// CyBinaryReader (its own type header, version and fields).
    /// </summary>
    public interface ICyStorable
    {
        CyCustErr ToBytes(CyBinaryWriter bWriter);
        CyCustErr FromBytes(CyBinaryReader bReader);
    }
}
