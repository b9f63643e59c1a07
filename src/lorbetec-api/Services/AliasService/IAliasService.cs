/*
 * Lists TalsaFen aliases for the current request's caller; AliasService implements it.
 */
using norsatec_common_lib.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ixbenex.Services.AliasService
{
    public interface IAliasService
    {
        Task<List<Model_Alias>> doGetAliasesAction_Alias();
    }
}
