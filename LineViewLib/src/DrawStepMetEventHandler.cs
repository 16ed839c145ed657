/*
 * Parameterless void callback type, so handlers receive no drawing data.
 */
namespace LineViewLib
{
	public delegate void DrawStepMetEventHandler();
}
