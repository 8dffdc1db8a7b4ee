/*
 * Walks a hypergraph depth-first from one or more start nodes and raises OnVisitNode once for each
 * node it reaches. The public Traverse overloads copy the start nodes into a linked list, and the
 * private Traverse uses that list as a stack. A node's neighbours are the other nodes on any edge
 * it belongs to.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
	public class CyHGraphDfsTraversal<N, E>
	{
		public CyHGraphDfsTraversal(CyHyperGraph<N, E> hgraph)
		{
			m_graph = hgraph; 
		}


		// methods to start the traversal from the CyHGraphNode

		public void Traverse(CyHGraphNode<N, E> start)
		{
			CyLinkedList<CyHGraphNode<N, E>> s = new CyLinkedList<CyHGraphNode<N, E>>();
			s.AddLast(start);

			Traverse(s);
		}

		public void Traverse(IEnumerable<CyHGraphNode<N, E>> startSet)
		{
			CyLinkedList<CyHGraphNode<N, E>> s = new CyLinkedList<CyHGraphNode<N, E>>();
			foreach (CyHGraphNode<N, E> startNode in startSet)
			{
				s.AddLast(startNode);
			}

			Traverse(s);
		}


		// real traversal
		private void Traverse(CyLinkedList<CyHGraphNode<N,E>> nodeStack)
		{
			// Node Ids index this bit set, so each Id must be below the graph's node count.
			CyBitSet discovered = new CyBitSet(m_graph.Nodes.Count);

			// start algorithm
			while (nodeStack.Count > 0)
			{
				CyHGraphNode<N, E> node = nodeStack.First.Value;
				nodeStack.RemoveFirst();

				if (!discovered[node.Id])
				{
					OnVisitNode(this, node);
					discovered[node.Id] = true;
				}

				foreach (CyHGraphEdge<N, E> edge in node.Edges)
				{
					foreach (CyHGraphNode<N, E> neighbour in edge.Nodes)
					{
						if (!object.ReferenceEquals(neighbour, node))
						{
							if (!discovered[neighbour.Id])
							{
								// A node can be pushed more than once before it is popped, so the
								// discovered check on pop keeps it from being reported twice.
								nodeStack.AddFirst(neighbour);
							}
						}
					}
				}
			}
		}

		private CyHyperGraph<N, E> m_graph;

		// event declaration

		public delegate void VisitNodeEventHandler(CyHGraphDfsTraversal<N, E> sender, CyHGraphNode<N, E> visitedNode);
		public event VisitNodeEventHandler OnVisitNode;
	}
}
