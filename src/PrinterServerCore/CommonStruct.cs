/*
 * Enums naming the reporting agent and the severity of reported errors.
 */
namespace PrinterServerCore
{
	public enum eAgentType
	{
		eSelf,
		eIPhone,
		ePrinterServer,
	}

	public enum eErrorType
	{
		eGenenal,
		eWarning,
		eFatal
	}
}
