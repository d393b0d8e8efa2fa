namespace NetClient.Defines
{
	/// <summary>
	/// The contact's title; ContactRegistration sends it as its integer.
	/// </summary>
	public enum Title
	{
		Mr,
		Mrs,
		Miss,
		Ms,
		Dr
	}

	/// <summary>
	/// The ErrorCode of a web service reply.
	/// </summary>
	public enum WebServiceError
	{
		None						= 0,
		SystemError					= 1,
		InvalidAddress				= 2,
		InvalidLogin				= 3,
		InvalidCustomer				= 4,
		InvalidCredentials			= 5,
		InvalidProfile				= 6,
		InvalidImportOrdersHeader	= 7,
		InvalidFileExtension		= 8,
		ParseFileError				= 9,
		InvalidLicenseStatus		= 10,
		InvalidLicenseOptions		= 11,
		PendingRequest				= 12,
		InvalidRequest				= 13,
		PasswordGenerationFailure	= 14,
		ServerBusy					= 15,
		FloatingLicenseDetected		= 16,
		NetClientDisabled			= 17,
		ContactAlreadyExists		= 18,
		InvalidClientRelease		= 19
	}
}
