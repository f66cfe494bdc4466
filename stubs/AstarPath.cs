// Stand-in for the pathfinding package's AstarPath, which no registry serves: the scene's one
// instance, and graph data that keeps the bytes it is given. No path is searched: zombies walk
// straight at their goal.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public AstarData astarData = new AstarData();

	public void Awake() { active = this; }
}

public class AstarData
{
	public byte[] graphBytes;

	public void DeserializeGraphs(byte[] bytes) { graphBytes = bytes; }
}
