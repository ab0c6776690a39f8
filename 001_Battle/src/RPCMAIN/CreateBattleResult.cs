/*
 * Defines the result code of a battle creation, success or failure, with helpers that give its
 * member name and move it through a zalvano.EndianStream as a 4-byte unsigned value.
 */
using UnityEngine;

namespace RPCMAIN
{
    public enum CreateBattleResult
    {
        // 성공
        CREATEBATTLERESULT_SUCCESS = 0,

        // 실패
        CREATEBATTLERESULT_FAILED
    }

    // 겟셋은 따로 배치하지 않고, 이파일에만 배치합니다
    public class HelperCreateBattleResult
    {
		public static string CreateBattleResultToString(CreateBattleResult p_CreateBattleResult)
		{
			switch(p_CreateBattleResult)
			{
				case CreateBattleResult.CREATEBATTLERESULT_SUCCESS:
					return "CREATEBATTLERESULT_SUCCESS";

				case CreateBattleResult.CREATEBATTLERESULT_FAILED:
					return "CREATEBATTLERESULT_FAILED";

				default:
					return "unknown";
			}
		}

		/// <summary>
		/// Any uint read is cast without a range check, so an unknown code comes back as an
		/// undefined member that prints as unknown.
		/// </summary>
		public static uint get(zalvano.EndianStream source, out CreateBattleResult target)
		{
			uint source_read = 0;
			source.get(out source_read);
			target = (CreateBattleResult)source_read;
			return 4;
		}

		public static uint set(zalvano.EndianStream target, CreateBattleResult source)
		{
			target.put((uint)source);
			return 4;
		}
    }
}
