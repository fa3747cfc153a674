/*
 * Extends BackgroundWorker with bookkeeping for one test run. A Guid and a TestTypes value
 * identify the run. AddTempFileName collects files the run creates so that Cleanup can delete the
 * ones still on disk. StartTimer and EndTimer record wall-clock times, and Duration subtracts
 * them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;

namespace STFWrapperCS
{
    public enum TestTypes
    {
        None,
        InfoValue,
        CatalogValue,
        Export,
        Template,
        Duplicate
    };
  
    public class PDFWrapperCSWorker : BackgroundWorker
    {
        public Guid Identity { get; set; }

        public TestTypes TestType { get; set; }

        List<String> tempFiles = new List<string>();

        public PDFWrapperCSWorker() : base()
        {
        }

        public void AddTempFileName(String fname)
        {
            tempFiles.Add(fname);
        }

        public void Cleanup()
        {
            foreach(String fname in tempFiles)
            {
                if(File.Exists(fname))
                {
                    File.Delete(fname);
                }
            }

            // The list is emptied after the deletions, so a second Cleanup call does not retry
            // files that were already handled.
            tempFiles.Clear();
        }

        private DateTime startTime = new DateTime();
        private DateTime endTime = new DateTime();

        public void StartTimer()
        {
            startTime = DateTime.Now;
        }

        public void EndTimer()
        {
            endTime = DateTime.Now;
        }

        /// <summary>
        /// Both times start as DateTime.MinValue, so calling Duration after StartTimer but before
        /// EndTimer returns a large negative span.
        /// </summary>
        public TimeSpan Duration()
        {
            return endTime.Subtract(startTime);
        }
    }

    
}
