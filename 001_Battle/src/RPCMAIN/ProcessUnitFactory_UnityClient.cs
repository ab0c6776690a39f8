/*
 * Each CreateProcessUnit call returns a new PU_UnityClient as the zalvano.ProcessUnit.
 */
namespace RPCMAIN
{
    public class ProcessUnitFactory_UnityClient : zalvano.ProcessUnitFactory
    {
		public override zalvano.ProcessUnit CreateProcessUnit()
		{
			return new PU_UnityClient();
		}
    }
}
