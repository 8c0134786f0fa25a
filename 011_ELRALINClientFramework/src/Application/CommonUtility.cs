/*
 * Chooses a parallelism limit from configuration: one worker for the "Facility" application,
 * otherwise half the processor count.
 */
namespace ELRALIN.ClientFramework.Application
{
  using System;
  using System.Threading.Tasks;
  using ELRALIN.Configuration;

  public static class CommonUtility
  {
    /// <summary>
    /// Get Parallel options
    /// </summary>
    public static ParallelOptions GetParallelOptions
    {
      get
      {
        ParallelOptions parallelOptions = new ParallelOptions();
        if (string.Equals(CommonSetting.Default.MISApplicationName, "Facility", StringComparison.OrdinalIgnoreCase))
        {
          parallelOptions.MaxDegreeOfParallelism = 1;
          return parallelOptions;
        }

        // Integer division rounds down, so a single processor gives 0, raised to 1; 8 processors
        // give 4.
        parallelOptions.MaxDegreeOfParallelism = Math.Max(Environment.ProcessorCount / 2, 1);
        return parallelOptions;
      }	
    }
  }
}
