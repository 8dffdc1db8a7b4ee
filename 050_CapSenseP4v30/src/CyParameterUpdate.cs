/*
 * Declares the contracts that editors use to read and change component settings. Two provider
 * interfaces supply value lists or checked lists for a CyEPropertyId. ICyInstParameters exposes
 * committed parameter values, staged expression edits followed by a commit, and the initial
 * parameter set.
 */
using System.Collections.Generic;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
	internal interface ICyCheckedListProvider
	{
		IEnumerable<string> GetAllItems(CyEPropertyId propId);
		IEnumerable<string> GetCheckedItems(CyEPropertyId propId);
		object ConvertCheckedItems(CyEPropertyId propId, IEnumerable<string> checkedItems);
	}

	internal interface ICyListProvider<T>
	{
		List<T> GetValueList(CyEPropertyId propId);
		bool AllowsCustomValues(CyEPropertyId propId);
	}

	public interface ICyInstParameters
	{
    CyCompDevParam GetCommittedParam(string paramName);
    T GetValue<T>(string paramName);
    IEnumerable<string> GetParamNames();
    bool Editable { get; }

    bool SetParamExpr(string paramName, string expr);
    bool CommitParamExprs();
    ICyInstParameters GetInitialParams();
	}
}
