/*
 * Empty abstract class registered through Code Contracts as the contract class for FieldVerifier;
 * it declares no members.
 */
using System.Diagnostics.Contracts;

namespace BRASATEC.ZaldeVia.Classes
{
    [ContractClassFor(typeof(FieldVerifier))]
    abstract class FieldVerifierContractClass : FieldVerifier
    {
    }
}
