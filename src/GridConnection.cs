/// <summary>
/// Plain pair of GridNode references, one at each end of a link.
/// </summary>
public class GridConnection 
{
	public GridNode nodeA;
	public GridNode nodeB;
}
