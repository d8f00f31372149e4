/*
 * Applies CPU affinity and priority class, given as text, to a running Process. Invalid input is
 * logged at Serious level rather than thrown. An affinity list such as "0,2" is checked by a regex
 * and turned into a bitmask by adding a power of two for each distinct index, and an empty list
 * means every processor. The mask is intersected with the all-processors mask before it is set.
 * The priority text is parsed case-insensitively into ProcessPriorityClass.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using System.Text.RegularExpressions;

namespace Privatia.BELLALIN.ClientServices.Common
{
    public static class ProcessConfigurationHelper
    {
        public static void SetProcessAffinity(Process p, string processorsList)
        {
            long allCPUAffinityValue = CalculateAllProcessorsAffinity();

            long affinityValue;
            if (string.IsNullOrEmpty(processorsList))
            {
                affinityValue = allCPUAffinityValue;
            }
            else
            {
                affinityValue = CalculateAffinityBinaryValue(processorsList);
            }

            // Zero means the list failed validation or named no existing processor, so nothing is
            // applied.
            if ((affinityValue & allCPUAffinityValue) != 0)
            {
                // The unmasked request is compared with the current mask. With 4 CPUs, "0,5" gives
                // 33, which differs from a current mask of 1, so the masked value 1 is assigned
                // again on each call.
                if (p.ProcessorAffinity.ToInt64() != affinityValue)
                {
                    affinityValue = affinityValue & allCPUAffinityValue;
                    p.ProcessorAffinity = new IntPtr(affinityValue);
                }
            }
            else
            {
                Logger.Instance.WriteLine(DebugLevelType.Serious, string.Format("Failed to update affinity for '{0}' process, pid:{1}. invalid data - Processors list: {2}", p.ProcessName, p.Id, processorsList));
            }
        }


        /// <summary>
        /// Builds "0,1,...,n-1" from Environment.ProcessorCount and reuses the list parser, giving
        /// 2^n - 1; for example, 4 processors give "0,1,2,3" and 15.
        /// </summary>
        private static long CalculateAllProcessorsAffinity()
        {
            List<string> processorsList = new List<string>();
            for (int i = 0; i < Environment.ProcessorCount; i++)
            {
                processorsList.Add(i.ToString());
            }
            return CalculateAffinityBinaryValue(string.Join(",", processorsList.ToArray()));
        }

        #region PrivateMethods

        private static long CalculateAffinityBinaryValue(string processorsAffinityList)
        {
            long affinityValue = 0;

            // Lists made of digit runs and commas, such as "0,,2,", match; spaces or letters fail
            // the match and leave the result 0.
            Regex regex = new Regex("^([0-9]+(\\[0-9]+)*,*)+$");
            if (regex.IsMatch(processorsAffinityList))
            {
                // The HashSet drops duplicates and the filter skips empty entries from repeated
                // commas, so "1,1,3," gives 2 + 8 = 10.
                var processors = new HashSet<string>(processorsAffinityList.Split(','))
                    .Where(item => !string.IsNullOrEmpty(item));
                double cpuValue = 0;
                foreach (var processor in processors)
                {
                    cpuValue += Math.Pow(2, double.Parse(processor));
                }
                // An index of 63 or more makes the sum exceed long.MaxValue, and Convert.ToInt64
                // then throws OverflowException.
                affinityValue = Convert.ToInt64(cpuValue);
            }
            else
            {
                Logger.Instance.WriteLine(DebugLevelType.Serious, "Processors affintiy list is not valid. data should be presented only with numbers seperated by comma. invalid data: " + processorsAffinityList);
            }

            return affinityValue;
        }

        public static void SetProcessPriority(Process p, string priority)
        {
            // The current class name is compared case-insensitively first, so "high" matches High
            // and nothing is reassigned; priority must not be null.
            if (!p.PriorityClass.ToString().ToLower().Equals(priority.ToLower()))
            {
                ProcessPriorityClass processPriority;
                bool isValidPriority = Enum.TryParse<ProcessPriorityClass>(priority, true, out processPriority);

                if (isValidPriority)
                {
                    p.PriorityClass = processPriority;
                }
                else
                {
                    Logger.Instance.WriteLine(DebugLevelType.Serious, string.Format("Failed to update priority for '{0}' process, pid:{1}. invalid data - Priority: {2}", p.ProcessName, p.Id, priority));
                }
            }

        }
        #endregion PrivateMethods
    }

}
