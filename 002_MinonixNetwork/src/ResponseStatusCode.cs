/*
 * Response status codes. The values from 200 up reuse the HTTP numbers of the same names; the 104
 * to 107 values carry maintenance and update notices.
 */
namespace Minonix.Network
{
	public enum ResponseStatusCode
	{
		MaintenancePlanned = 104,
		MaintenanceStarted = 105,
		UpdateRequired = 106,
		UpdateRecommended = 107,
		OK = 200,
		SeeOther = 303,
		BadRequest = 400,
		Unauthorized = 401,
		Forbidden = 403,
		InternalServerError = 500,
		NotImplemented = 501,
	}
}
