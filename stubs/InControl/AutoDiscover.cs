// Stand-in for InControl's AutoDiscover attribute (input library, not available): marks a device profile that InputManager creates by itself.
using System;

namespace InControl
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AutoDiscover : Attribute
	{
	}
}
