using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Encapsulates the utility index helper logic that is used in .NET analysis code.
/// </summary>
public class AcbcUtilityIndexHelper {
	private readonly IAttributeModel _attributeModel;
	private int[] _attributeIndices; // used by GetIndex()
	private int _interactionStartingIdx; // used by GetInteractionIndex()
	private int[,] _interactionAttIndices; // used by GetInteractionIndex() - only store for attribute pairs with interactions

	/// <summary>
	/// This maps attribute and level positions to indices in a flat utility vector. Main effects
	/// come first in attribute order, followed by the interaction blocks. Cached offsets start at
	/// -1, meaning not computed yet.
	/// </summary>
	public AcbcUtilityIndexHelper(IAttributeModel attributeModel) {
		_attributeModel = attributeModel;
		_attributeIndices = new int[_attributeModel.Count];
		_interactionAttIndices = new int[_attributeModel.Count, _attributeModel.Count];

		//initialize
		for (int iAttributeIndex = 0; iAttributeIndex <= _attributeModel.Count - 1; iAttributeIndex++) {
			_attributeIndices[iAttributeIndex] = -1;
			for (int iIndex = 0; iIndex <= _attributeModel.Count - 1; iIndex++) {
				_interactionAttIndices[iAttributeIndex, iIndex] = -1;
			}
		}

		_interactionStartingIdx = 0;
		// Interaction terms start after every main-effect parameter. For example, Effects
		// attributes with 3 and 4 levels plus one Continuous attribute give 3+4+1 = 8.
		for (int iAttributeIndex = 0; iAttributeIndex <= _attributeModel.Count - 1; iAttributeIndex++) {
			_interactionStartingIdx = _interactionStartingIdx + GetNumParameters(iAttributeIndex);
		}
	}

	// return the starting index of the attribute
	public int GetIndex(int lAttIdx, int lLevIdx) {
		// The offset is the sum of the parameter counts of all earlier attributes. It is computed
		// on first use and then cached.
		if (_attributeIndices[lAttIdx] == -1) {
			_attributeIndices[lAttIdx] = 0;
			for (int iAttIdx = 0; iAttIdx <= lAttIdx - 1; iAttIdx++) {
				_attributeIndices[lAttIdx] = _attributeIndices[lAttIdx] + GetNumParameters(iAttIdx);
			}
		}

		// return important values
		if (_attributeModel.AttributeCodingMethods[lAttIdx] == AttributeCodingMethod.PartWorth) {
			return _attributeIndices[lAttIdx] + lLevIdx;
		}
		
		// Continuous/Linear
		if (_attributeModel.AttributeCodingMethods[lAttIdx] == AttributeCodingMethod.UserSpecified || _attributeModel.AttributeCodingMethods[lAttIdx] == AttributeCodingMethod.Linear) {
			return _attributeIndices[lAttIdx];
		}
		// Attributes with any other coding method have no parameters, so they return -1.
		return -1;
	}

	public double GetInteractionIndex(int lAttIdx1, int lLevIdx1, int lAttIdx2, int lLevIdx2) {
		int idx = 0;

		// if lAttIdx1 > lAttIdx2, swap the attribute/level pairs
		if (lAttIdx1 > lAttIdx2) {
			return GetInteractionIndex(lAttIdx2, lLevIdx2, lAttIdx1, lLevIdx1);
		}

		// if we haven't already stored the attribute index, compute now
		if (_interactionAttIndices[lAttIdx1, lAttIdx2] == -1) {
			// Start at Offset to the beginning of Interation Terms
			// i.e. Start at the end of all non-Interation Terms
			idx = _interactionStartingIdx;

			// Add the IndexOffset of all attributes up to the attribute with the lower attribute ID (Index 1)
			for (int i = 0; i <= lAttIdx1 - 1; i++) {
				// This adds every interaction block that belongs to a lower attribute i and any
				// attribute after it.
				for (int j = i + 1; j <= _attributeModel.Count - 1; j++) {
					if (_attributeModel.HasInteraction(i, j)) {
						idx += GetNumInteractionParameters(i, j);
					}
				}
			}

			// Account for any Attributes between lAttIdx1 and the one with the higher attribute ID
			for (int j = lAttIdx1 + 1; j <= lAttIdx2 - 1; j++) {
				if (_attributeModel.HasInteraction(lAttIdx1, j)) {
					idx += GetNumInteractionParameters(lAttIdx1, j);
				}
			}

			// store the time-consuming work for faster exploitation
			_interactionAttIndices[lAttIdx1, lAttIdx2] = idx;
		}

		// factor in the level indices
		if (GetNumParameters(lAttIdx1) == 1 && GetNumParameters(lAttIdx2) == 1) {
			return _interactionAttIndices[lAttIdx1, lAttIdx2];
		}
		if (GetNumParameters(lAttIdx1) == 1) {
			return _interactionAttIndices[lAttIdx1, lAttIdx2] + lLevIdx2;
		}
		if (GetNumParameters(lAttIdx2) == 1) {
			return _interactionAttIndices[lAttIdx1, lAttIdx2] + lLevIdx1;
		}

		// else both are dummy coded
		return _interactionAttIndices[lAttIdx1, lAttIdx2] + lLevIdx1 * GetNumParameters(lAttIdx2) + lLevIdx2;
	}

	private int GetNumInteractionParameters(int lAttIdx1, int lAttIdx2) {
		return GetNumParameters(lAttIdx1) * GetNumParameters(lAttIdx2);
	}

	/// <summary>
	/// Effects coding has one parameter per level, Continuous and Linear have one, and any other
	/// method has zero.
	/// </summary>
	private int GetNumParameters(int lAttIdx) {
		if (_attributeModel.AttributeCodingMethods[lAttIdx] == AttributeCodingMethod.PartWorth) {
			return _attributeModel[lAttIdx].Count;
		}
		
		// Continuous, Linear
		if (_attributeModel.AttributeCodingMethods[lAttIdx] == AttributeCodingMethod.UserSpecified ||
			_attributeModel.AttributeCodingMethods[lAttIdx] == AttributeCodingMethod.Linear) {
			return 1;
		}
		return 0;
	}
}
