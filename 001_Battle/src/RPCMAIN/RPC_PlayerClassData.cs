/*
 * Holds a player's regist id and name, with the name's byte length kept beside it in
 * userName_strlen. get and set pass the name to the zalvano.cRPC_ID string helpers.
 * GetStringFromStream also sets userName_strlen, while SetStringToStream is given it.
 */
namespace RPCMAIN
{
	#region 배틀에 참여하는 플레이어들에 대한 기본 정보
    public class RPC_PlayerClassData
    {
		public int userRegistId; 
		public string userName;
		public uint userName_strlen;

		/// <summary>
		/// Starts with an empty name and userName_strlen at 0.
		/// </summary>
		public RPC_PlayerClassData()
		{
			userName = string.Empty;
		}

		public RPC_PlayerClassData(
			int _userRegistId, string _userName, uint _userName_strlen)
		{
			userRegistId = _userRegistId;
			userName_strlen = _userName_strlen;
			userName = _userName;
		}

		public RPC_PlayerClassData(RPC_PlayerClassData source)
		{
			userRegistId = source.userRegistId;
			userName_strlen = source.userName_strlen;
			userName = source.userName;
		}

	#region RPC본체관련
		/// <summary>
		/// Counts userName_strlen rather than userName, so the two must be kept in step; a 5-byte
		/// name gives 4 + 5 + 4 = 13 bytes.
		/// </summary>
		public static uint length(RPC_PlayerClassData source)
		{
			// 본체 내용 길이 계산
			uint source_length = 0;
			
			source_length += 4;
			
			source_length += source.userName_strlen + 4;

			return source_length;
		}

		// endian변환을 걸어서 네트워크 통해 받은 것을 바꿔줌
		public static uint get(zalvano.EndianStream source, RPC_PlayerClassData target)
		{
			uint source_read = 0;

			source.get(out target.userRegistId); 
			source_read += 4;


			source_read += zalvano.cRPC_ID.GetStringFromStream(out target.userName, source, out target.userName_strlen);
		

			return source_read;
			
		}

		// endian변환을 걸어서 보낼 stream으로 변환시킴
		public static uint set(zalvano.EndianStream target, RPC_PlayerClassData source)
		{
			uint target_read = 0;
			
			target.put(source.userRegistId); 
			target_read += 4;
			
			target_read += zalvano.cRPC_ID.SetStringToStream(source.userName, target, source.userName_strlen);
			
			return target_read;
		}

	#endregion // RPC본체관련
    }
	#endregion
}
