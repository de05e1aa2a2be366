/*
 * Observable list of the build components that a Builder runs in order.
 */
namespace lordaLio.BuildComponents
{
  public class BuildComponents<Buildee> : lordaLio.Collections.SimpleObservable<BuildComponent<Buildee>>
  {
  }
}
