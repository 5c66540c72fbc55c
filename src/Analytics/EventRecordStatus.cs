/*
 * Lists the possible outcomes of an attempt to record an analytics event.
 */
namespace Analytics
{
  public enum EventRecordStatus
  {
    Failed,
    Recorded,
    UniqueCountExceeded,
    ParamsCountExceeded,
    LogCountExceeded,
    LoggingDelayed
  }
}
