/*
 * Start instantiates the scenario prefab at the origin, records the child positions of its
 * StartPoints and WayPoints groups, and loads the pathfinding graphs from graphData. GameLogic
 * then picks random spawn and patrol points from these.
 */
using UnityEngine;

[System.Serializable]
public partial class Scenario:ScriptableObject{

  public Level[]  levels;

  public GameObject scenarioPrefab;
  public TextAsset graphData;

  protected Vector3[] _startPoints, _wayPoints;

  public void Start(){
    var scenario = (GameObject)Instantiate(scenarioPrefab, Vector3.zero, Quaternion.identity);

    foreach(Transform tr in scenario.transform){

      if(tr.name == "StartPoints"){ 
        // ToArray runs the lazy iterator now, capturing positions at load; if no child has this
        // name, the previous array stays.
        StartPoints = System.Linq.Enumerable.ToArray(build_vector_list(tr));
      }

      if(tr.name == "WayPoints"){ 
        WayPoints = System.Linq.Enumerable.ToArray(build_vector_list(tr));
      }

    }

    AstarPath.active.astarData.DeserializeGraphs(graphData.bytes);
  }

  /// <summary>
  /// The positions of tr's children, in order.
  /// </summary>
  public System.Collections.Generic.IEnumerable<Vector3> build_vector_list(Transform tr){
    foreach(Transform child in tr){
      yield return child.position;
    }
  }

  public Vector3[] StartPoints{
    get{ return _startPoints; }
    set{ _startPoints = value; }
  }
  
  public Vector3[] WayPoints{
    get{ return _wayPoints; }
    set{ _wayPoints = value; }
  }
}
