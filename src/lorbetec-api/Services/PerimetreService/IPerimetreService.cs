/*
 * Backs PerimetreController with the startup perimeter lists and an AbsGrid built from one
 * analysis; registered scoped in Program.
 */
using ixbenex.StartupInfos;
using QualeVik.Models;
using System.Threading.Tasks;

namespace ixbenex.Services.PerimetreService
{
    public interface IPerimetreService
    {
        Task<StartupInfos_Perimetre> doGetStartupInfosAction_Perimetre();
        Task<AbsGrid> doBuildPerimetreAction_Perimetre(DbmPerimetreAnalyse _perimetreAnalyse);
    }
}
