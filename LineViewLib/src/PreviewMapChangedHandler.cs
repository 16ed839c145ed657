/*
 * Parameterless void callback type, so handlers receive no details.
 */
namespace LineViewLib
{
	public delegate void PreviewMapChangedHandler();
}
