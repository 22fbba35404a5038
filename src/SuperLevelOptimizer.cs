using UnityEngine;

public class SuperLevelOptimizer : MonoBehaviour {
	/// <summary>
	/// Editor settings only, hidden from the inspector.
	/// </summary>
	[HideInInspector] public bool GroupingWithoutCombine;//если  группировка без комбайн
	[HideInInspector] public bool SuperOptimization;//в процессе работы комбайнера - окончательная оптимизация
	[HideInInspector] public CombineState combineState;//состояние комбайнера
	[HideInInspector] public string folderPatch = "Assets/";//папка запуска ассетов

	[HideInInspector]
	public enum CombineState
	{
		/// <summary>
		/// Explicit values keep serialized settings meaning the same if the entries are reordered.
		/// </summary>
		CombineToScene = 0,
		CombineToPrefab = 1
	}
}
