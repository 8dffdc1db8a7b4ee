namespace NorleNo.Common.Db.GarreTec
{
    //! Interface used to fixup derived models after being loaded.
    public interface ICySsModelLoader
    {
        //! Returns the error message?
        Base.CyErr PerformFixup(CySsModel item);
    }
}
