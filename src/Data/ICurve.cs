namespace MelteRio.Data
{
	/// <summary>Кривая</summary>
	public interface ICurve
	{
	}
}
