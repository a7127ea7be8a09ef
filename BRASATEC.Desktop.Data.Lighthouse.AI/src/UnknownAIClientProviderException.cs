/*
 * Exception that carries only a message, with no inner exception or extra data.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   [ExcludeFromCodeCoverage]
   public class UnknownAIClientProviderException : Exception
   {
      public UnknownAIClientProviderException(string message)
         : base(message)
      {
      }
   }
}
