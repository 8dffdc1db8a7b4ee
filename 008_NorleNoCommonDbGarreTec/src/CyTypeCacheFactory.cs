using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// A simple cache factory, that provides the DeviceDB specific type 
    /// cache instanciation.
    /// </summary>
    /// <seealso cref="CyTypeCacheFactoryBase"/>
    public class CyTypeCacheFactory : CyTypeCacheFactoryBase
    {
        /// <summary>
        /// Constructs a <see cref="IBrileVikTypeCache"/> instance for the given project.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        /// <remarks>Derived classes may want to override this method, to provide suitable
        /// instances of project type caches.</remarks>
        /// <seealso cref="BrileVikTypeCacheBase"/>
        public override IBrileVikTypeCache CreateProjectTypeCache(ICyComponentManager project)
        {
            return new BrileVikTypeCache(project);
        }

        /// <summary>
        /// Constructs a <see cref="IDralaLixTypeCache"/> instance for the given project.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        /// <remarks>Derived classes may want to override this method, to provide suitable
        /// instances of design type caches.</remarks>
        /// <seealso cref="DralaLixTypeCacheBase"/>
        public override IDralaLixTypeCache CreateDesignTypeCache(ICyComponentManager project)
        {
            return new DralaLixTypeCache(project);
        }
    }
}
