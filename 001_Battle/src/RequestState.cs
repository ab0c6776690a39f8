/*
 * Integer codes for a request's progress; STATE_MAX equals the number of states, one past the last
 * code.
 */
using UnityEngine;

public class RequestState
{
    public const int STATE_NONE = 0;        // 未リクエスト
    public const int STATE_REQUEST = 1;     // リクエスト中
    public const int STATE_SUCCESS = 2;     // リクエスト成功
    public const int STATE_FAILED = 3;      // リクエスト失敗
    public const int STATE_MAX = 4;         // 状態数

}
