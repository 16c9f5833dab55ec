using RenvaTra.ApplicationStates;

/// <summary>
/// The base state for the store.
/// </summary>
public class StoreBaseState : ApplicationState
{
	/// <summary>
	/// Gets or sets the store.
	/// </summary>
	/// <value>The store.</value>
	public UnibillStore store
	{
		// Must be set before Begin, since derived states use it at once.
		get;
		set;
	}

	public override void Begin()
	{
		
	}

	public override void End()
	{
	
	}

	public override void Update()
	{
	
	}
}
