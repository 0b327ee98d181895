/*
 * Translates function ids from a source call tree into the id space of a target call tree by
 * matching fully qualified method names. The mapping is built once in the constructor from the ids
 * keyed under ParentTriggers in both trees and then queried through MapId. Source functions with
 * no name match get a new id and their info is added to the target context's FunctionInfoMap, so
 * constructing a mapper changes the target context.
 */
using System.Collections.Generic;
using System.Linq;
using Pelreza.RuntimeAnalyzer;

namespace Analysis;

internal sealed class FunctionIdMapper
{
	private IAnalysisContext targetContext;

	private IAnalysisContext sourceContext;

	private CallTreeNode3 targetRoot;

	private CallTreeNode3 sourceRoot;

	private Dictionary<long, long> idMap;

	public FunctionIdMapper(IAnalysisContext target, IAnalysisContext source, CallTreeNode3 targetTreeRoot, CallTreeNode3 sourceTreeRoot)
	{
		targetContext = target;
		sourceContext = source;
		targetRoot = targetTreeRoot;
		sourceRoot = sourceTreeRoot;
		idMap = BuildIdMap();
	}

	/// <summary>
	/// Zero always maps to zero, and any id not in the map comes back unchanged.
	/// </summary>
	public long MapId(long id)
	{
		if (id == 0L)
		{
			return 0L;
		}
		if (!idMap.TryGetValue(id, out var value))
		{
			value = id;
		}
		return value;
	}

	private Dictionary<long, long> BuildIdMap()
	{
		Dictionary<long, long> sourceToTargetIds = new Dictionary<long, long>();
		HashSet<long> targetParentIds = new HashSet<long>();
		CollectParentIds(targetRoot, ref targetParentIds);
		HashSet<long> sourceParentIds = new HashSet<long>();
		CollectParentIds(sourceRoot, ref sourceParentIds);
		Dictionary<string, long> targetIdsByName = new Dictionary<string, long>();
		// If several target ids share a method name, only the first one reached while enumerating
		// the set is kept.
		foreach (long targetId in targetParentIds.ToList())
		{
			if (targetContext.FunctionInfoMap.TryGetValue(targetId, out var targetFunctionInfo))
			{
				string fullQualifiedMethodName = targetFunctionInfo.FullQualifiedMethodName;
				if (!targetIdsByName.TryGetValue(fullQualifiedMethodName, out var _))
				{
					targetIdsByName[fullQualifiedMethodName] = targetId;
				}
			}
		}
		foreach (long sourceId in sourceParentIds.ToList())
		{
			if (!sourceContext.FunctionInfoMap.TryGetValue(sourceId, out var sourceFunctionInfo))
			{
				continue;
			}
			if (!targetIdsByName.TryGetValue(sourceFunctionInfo.FullQualifiedMethodName, out var matchedTargetId))
			{
				// The id is ORed with a fixed mask so it stays apart from matched ids, and its
				// source info is registered under that new id in the target map.
				long unmatchedId = sourceId | -2147483648L;
				sourceToTargetIds[sourceId] = unmatchedId;
				targetContext.FunctionInfoMap[unmatchedId] = sourceFunctionInfo;
			}
			else
			{
				sourceToTargetIds[sourceId] = matchedTargetId;
			}
		}
		return sourceToTargetIds;
	}

	/// <summary>
	/// Gathers ParentTriggers keys at every depth of the tree; the root node's own id is not added.
	/// </summary>
	private void CollectParentIds(CallTreeNode3 node, ref HashSet<long> ids)
	{
		if (node == null)
		{
			return;
		}
		foreach (KeyValuePair<long, CallTreeNode3> item in node.ParentTriggers)
		{
			if (!ids.Contains(item.Key))
			{
				ids.Add(item.Key);
			}
			CollectParentIds(item.Value, ref ids);
		}
	}
}
