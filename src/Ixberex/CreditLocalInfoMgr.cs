/*
 * Loads saved credit data when constructed, then enables auto-save; its static dirty recorder is
 * shared by all credit data.
 */
namespace Ixberex
{
	public class CreditLocalInfoMgr : DataClassHandler<CreditLocalData>
	{
		public static EventSystem itemEventSystem = new EventSystem();
		public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

		public CreditLocalInfoMgr()
		{
			//从磁盘读取本地信息
			Load();
			EnableAutoSave();
		}
	}
	
	
}
