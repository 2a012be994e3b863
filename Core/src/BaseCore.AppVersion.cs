using System.Collections.Generic;
using System.Threading.Tasks;
using Folio.SharedDataStructure;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// The client's check of an app against the server: fetches and caches a newer published
        /// version, then makes sure the app's lines are loaded (LoadAppProceduresAndDataStructuresFromCloudNew).
        /// </summary>
        private Task<List<ProcedurelinesClass>> checkAppversionWithServer(int loadAppID, int runningID, int clientVersion, bool cacheFiles)
            => LoadAppProceduresAndDataStructuresFromCloudNew(loadAppID, runningID, clientVersion, cacheFiles);
    }
}
