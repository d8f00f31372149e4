/*
 * Result codes 0 to 12 for a concurrent-user license check; Success is 0, the default value, and
 * SuccessFreeLogin is 7.
 */
namespace BELLALIN.Types.LicenseControlServer
{
	public enum ValidateMaxConcurrentUsersResponse
	{
		Success = 0,
		MaxConccurrentUsersExceeded = 1,
		LicenseFileIsMissing = 2,
		LicenseFileIsCorrupted = 3,
		IPAddressValidationFailed = 4,
		CouldNotGetLoggedInAgentsNumber = 5,
		GeneralError = 6,
		SuccessFreeLogin = 7,
		MaxConcurrentUsersPerTenantExceeded = 8,
		InvalidLoginId = 9,
		InvalidUPNSuffix = 10,
		InvalidTenantId = 11,
		TenantLicenseFileIsMissing = 12
	}
}
