/*
 * The one Build entry point shared by components, builders and build managers.
 */
namespace lordaLio.BuildComponents
{
  public interface IBuildComponent<Buildee>
  {
    void Build(Buildee buildee);
  }
}
