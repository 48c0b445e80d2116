/*
 * Holds one version number as a compile-time string constant.
 */
namespace Talrelia.TalreliaHub
{
  public class ProductVersion
  {
    /// <summary>
    /// Being const, this value is copied into each assembly compiled against it.
    /// </summary>
    public const string TalreliaHub = "0.4.0.10";
  }
}
