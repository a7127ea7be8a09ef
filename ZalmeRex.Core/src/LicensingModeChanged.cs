/*
 * Prism pub/sub event with no payload that signals a licensing mode change.
 */
using Prism.Events;

namespace ZalmeRex.Core
{
	public class LicensingModeChanged : PubSubEvent {}
}
