/*
 * Draws the car path in the editor while this object is selected. Every child transform is a node,
 * taken in hierarchy order. Each node gets a small wire sphere and a line to the node before it,
 * and the first node links back to the last so the path closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarPath : MonoBehaviour 
{

	public Color lineColor;
	List<Transform> nodes = new List<Transform>();


	void OnDrawGizmosSelected()
	{
		Gizmos.color = lineColor;

		Transform[] pathTransforms = GetComponentsInChildren<Transform>();
		// The node list is rebuilt on every draw, so adding, removing or reordering children shows
		// up at once. The filter below is needed because GetComponentsInChildren also returns this
		// object's own transform.
		nodes = new List<Transform>();
		for (int i = 0; i < pathTransforms.Length; i++)
		{
			if (pathTransforms[i] != transform)
			{
				nodes.Add(pathTransforms[i]);
			}
		}
		
		for (int i = 0; i < nodes.Count; i++)
		{
			Vector3 currentNode = nodes[i].position;
			// With only one node there is no node before it, so its line starts at the world
			// origin. With two or more, node 0 takes the last node instead, which closes the loop.
			Vector3 previousNode = Vector3.zero;
			if (i > 0)
			{
				previousNode = nodes[i-1].position;
			}
			else if (i == 0 && nodes.Count > 1)
			{
				previousNode = nodes[nodes.Count-1].position;
			}
			Gizmos.DrawLine(previousNode,currentNode);
			Gizmos.DrawWireSphere(currentNode,0.3f);
		}
	}
}
