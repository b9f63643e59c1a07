/*
 * Returns perimeter-builder startup infos and saves a DbmPerimetreAnalyse, returning one;
 * registered scoped in Program.
 */
using QualeVik.Models;
using System.Threading.Tasks;

namespace ixbenex.Services.PerimeterBuilderServices
{
    public interface IPerimeterBuilderServices
    {
        Task<StartupInfos.StartupInfos_PerimeterBuilder> doGetStartupInfosAction_PerimeterBuilder();
        Task<DbmPerimetreAnalyse> doSavePerimetreAction_PerimeterBuilder(DbmPerimetreAnalyse _perimetre);
    }
}
