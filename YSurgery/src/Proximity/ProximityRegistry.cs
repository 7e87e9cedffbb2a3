/*
 * Records, for each window, the container window it belongs to, using three hashtables: link lists
 * of ProximityRelation, pre/post-field pairs, and plain container entries, each entry derived from
 * ProximityBase and carrying its container. Link lists are filed under a relation's Text window
 * and pairs under its Control window. FindContainer checks pairs first, then lists, then plain
 * entries, and returns the first container found.
 */
using System.Collections;
using YGlobalDefinitions;
using YSurgery;

namespace YSurgery.Proximity
{
	public class ProximityBase
	{
		public readonly YWinBase Container;

		public ProximityBase(YWinBase MyUIContainer)
		{
			Container = MyUIContainer;
		}
	}

	public class ProximityLinkList : ProximityBase
	{
		private ArrayList m_Links;

		public ProximityLinkList(YWinBase MyUIContainer)
			: base(MyUIContainer)
		{
			m_Links = new ArrayList(1);
		}

		public void Add(ProximityRelation relation)
		{
			m_Links.Add(relation);
		}

		public void Remove(ProximityRelation relation)
		{
			m_Links.Remove(relation);
		}

		/// <summary>
		/// Lists made by EnsureLists start empty, and reading First on an empty list throws
		/// ArgumentOutOfRangeException from the ArrayList indexer.
		/// </summary>
		public ProximityRelation First => (ProximityRelation)m_Links[0];

		/// <summary>
		/// Builds a new typed array on each call, so changing the array leaves the list unchanged.
		/// </summary>
		public ProximityRelation[] AllLinks => (ProximityRelation[])m_Links.ToArray(typeof(ProximityRelation));
	}

	public class ProximityPair : ProximityBase
	{
		private ProximityRelation m_PreFieldLink;

		private ProximityRelation m_PostFieldLink;

		public ProximityPair(YWinBase MyUIContainer)
			: base(MyUIContainer)
		{
		}

		/// <summary>
		/// Only PreField and PostField are stored; any other value leaves both links unchanged.
		/// </summary>
		public void SetLink(ProximityRelation relation, enumProximity proximity)
		{
			if (proximity == enumProximity.PreField)
			{
				m_PreFieldLink = relation;
			}
			else if (proximity == enumProximity.PostField)
			{
				m_PostFieldLink = relation;
			}
			else
			{
				new DebugAssert();
			}
		}

		public ProximityRelation GetLink(enumProximity proximity)
		{
			if (proximity == enumProximity.PreField)
			{
				return m_PreFieldLink;
			}
			if (proximity == enumProximity.PostField)
			{
				return m_PostFieldLink;
			}
			new DebugAssert();
			return null;
		}
	}

	public class ProximityRegistry
	{
		private Hashtable m_Lists;

		private Hashtable m_Pairs;

		private Hashtable m_Containers;

		/// <summary>
		/// The window count only sets the initial capacity of the tables.
		/// </summary>
		public ProximityRegistry(int TotalWindowsCount)
		{
			m_Lists = new Hashtable(TotalWindowsCount);
			m_Pairs = new Hashtable(TotalWindowsCount);
			m_Containers = new Hashtable(TotalWindowsCount);
		}

		public ProximityRelation FirstLinkOf(YWinBase win)
		{
			ProximityLinkList list = (ProximityLinkList)m_Lists[win];
			if (list != null)
			{
				return list.First;
			}
			return null;
		}

		public ProximityRelation[] AllLinksOf(YWinBase win)
		{
			ProximityLinkList list = (ProximityLinkList)m_Lists[win];
			if (list != null)
			{
				return list.AllLinks;
			}
			return null;
		}

		public void AddLink(ProximityRelation relation, YWinBase container)
		{
			// An existing list keeps its first container; the container argument is used only when
			// the list is created, so the Add on a new key cannot hit a duplicate.
			ProximityLinkList list = (ProximityLinkList)m_Lists[relation.Text];
			if (list == null)
			{
				list = new ProximityLinkList(container);
				m_Lists.Add(relation.Text, list);
			}
			list.Add(relation);
		}

		public void RemoveLists(YWinBase win)
		{
			m_Lists.Remove(win);
		}

		/// <summary>
		/// Drops the whole list filed under relation.Text, with any other relations in it, and then
		/// re-adds relation, so the list ends up holding only this relation under the new
		/// container.
		/// </summary>
		public void MoveLink(ProximityRelation relation, YWinBase container)
		{
			RemoveLists(relation.Text);
			AddLink(relation, container);
		}

		/// <summary>
		/// win must have a link list, because AllLinksOf returns null otherwise and the loop would
		/// then throw.
		/// </summary>
		public bool ContainsLink(YWinBase win, ProximityRelation relation)
		{
			ProximityRelation[] links = AllLinksOf(win);
			foreach (ProximityRelation link in links)
			{
				if (link == relation)
				{
					return true;
				}
			}
			return false;
		}

		public ProximityRelation GetPairLink(YWinBase win, enumProximity proximity)
		{
			ProximityPair pair = (ProximityPair)m_Pairs[win];
			if (pair != null)
			{
				return pair.GetLink(proximity);
			}
			return null;
		}

		public bool HasPair(YWinBase win)
		{
			return m_Pairs[win] != null;
		}

		public bool HasLists(YWinBase win)
		{
			return m_Lists[win] != null;
		}

		public void SetPairLink(ProximityRelation relation, enumProximity proximity, YWinBase container)
		{
			// As in AddLink, the container is used only when the pair is first created.
			ProximityPair pair = (ProximityPair)m_Pairs[relation.Control];
			if (pair == null)
			{
				pair = new ProximityPair(container);
				m_Pairs.Add(relation.Control, pair);
			}
			pair.SetLink(relation, proximity);
		}

		public void RemovePair(YWinBase win)
		{
			m_Pairs.Remove(win);
		}

		public YWinBase FindContainer(YWinBase win)
		{
			ProximityBase entry = (ProximityBase)m_Pairs[win];
			if (entry == null)
			{
				entry = (ProximityBase)m_Lists[win];
			}
			if (entry == null)
			{
				entry = (ProximityBase)m_Containers[win];
			}
			if (entry == null)
			{
				return null;
			}
			return entry.Container;
		}

		/// <summary>
		/// An existing pair is kept with its original container, so repeated calls do not reset its
		/// links.
		/// </summary>
		public void EnsurePair(YWinBase win, YWinBase container)
		{
			if (!HasPair(win))
			{
				m_Pairs[win] = new ProximityPair(container);
			}
		}

		public void EnsureLists(YWinBase win, YWinBase container)
		{
			if (!HasLists(win))
			{
				m_Lists[win] = new ProximityLinkList(container);
			}
		}

		/// <summary>
		/// Overwrites any earlier plain entry for win.
		/// </summary>
		public void AddContainer(YWinBase win, YWinBase container)
		{
			m_Containers[win] = new ProximityBase(container);
		}
	}
}
