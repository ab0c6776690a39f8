/// <summary>
/// Global-namespace subclass of the wait-for-reconnect phase that adds no members.
/// </summary>
class CoopBattleWaitOtherReconnectPhase : Battle.Multi.WaitOtherReconnectPhase
{
}
