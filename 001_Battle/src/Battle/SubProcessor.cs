namespace Battle
{
	/// <summary>Side process of the battle (DataAccessor.subProcessor); no member is called.</summary>
	public class SubProcessor : SimpleAsyncProcessor
	{
	}
}
