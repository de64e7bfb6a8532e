using UnityEngine;
using Malee;

namespace StageExtension
{
	[System.Serializable]
	public class UpObjEventList : ReorderableArray<EscapeSystem.UpObjEvent>
	{
	}

	[System.Serializable]
	public class BgObjEventList : ReorderableArray<EscapeSystem.BgObjEvent>
	{
	}

	[System.Serializable]
	public class ColorList : ReorderableArray<Color>
	{
	}

	[System.Serializable]
	public class StringList : ReorderableArray<string>
	{
	}

	[System.Serializable]
	public class GameObjectList : ReorderableArray<GameObject>
	{
	}

	/// <summary>
	/// An object under StageBehavior that needs the manager; StageBehavior.Init hands it on.
	/// </summary>
	public interface IStageObject
	{
		void Init (BaseGameManager manager);
	}
}
