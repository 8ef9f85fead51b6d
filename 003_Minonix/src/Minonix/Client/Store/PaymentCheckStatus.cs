/*
 * Internal payment check result, where success is 0 and error is 1.
 */
namespace Minonix.Client.Store
{
	internal enum PaymentCheckStatus
	{
		success = 0,
		error = 1
	}
}
