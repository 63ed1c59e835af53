/*
 * Lists the failure kinds a click can report, using implicit values from zero.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
