using System.Text;

public static class PublicMethod
{
	public static string StringBuild (params object[] values)
	{
		StringBuilder builder = new StringBuilder ();
		for (int i = 0; i < values.Length; i++) {
			builder.Append (values[i]);
		}
		return builder.ToString ();
	}
}

/// <summary>
/// A stage-select entry was tapped; index is the 1-based stage number.
/// </summary>
public delegate void ButtonTap (int index);

public class MyRangeAttribute : UnityEngine.PropertyAttribute
{
	public readonly float min;
	public readonly float max;

	public MyRangeAttribute (float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
