/*
 * Holds one computer's trace configuration: its name and an ordered list of ConfigProcess entries.
 * A new instance starts with the local machine name and one default ConfigProcess. Identic
 * compares two configurations by name, then list length, then each process pair in list order.
 * Clone builds a copy whose list holds each process's Clone result.
 */
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceAgent.Configuration
{
    [System.Serializable]
    public class ConfigComputer
    {
        private string m_ComputerName;
        /// <summary>
        /// Identic and Clone cast every item to ConfigProcess, so any other element type throws
        /// InvalidCastException there.
        /// </summary>
        private System.Collections.ArrayList m_ProcessesList;

        public ConfigComputer()
        {
            m_ComputerName  = System.Environment.MachineName;
            m_ProcessesList = new System.Collections.ArrayList();
            m_ProcessesList.Add(new ConfigProcess());

        }

        public string ComputerName
        {
            get
            {
                return m_ComputerName;
            }
            set
            {
                m_ComputerName = value;
            }
        }

        public System.Collections.ArrayList ProcessesList
        {
            get
            {
                return m_ProcessesList;
            }
            set
            {
                m_ProcessesList = value;
            }
        }

        public virtual bool Identic (ConfigComputer c, ref string how)
        {
            bool returnValue = true;

            // A name or count mismatch returns false at once, without calling any
            // ConfigProcess.Identic, so how is left unchanged.
            if (m_ComputerName != c.ComputerName)
            {
                return false;
            }

            if (this.m_ProcessesList.Count != c.ProcessesList.Count)
            {
                return false;
            }

            System.Collections.IEnumerator myEnumerator1 = this.m_ProcessesList.GetEnumerator();
            System.Collections.IEnumerator myEnumerator2 = c.ProcessesList.GetEnumerator();


            while (myEnumerator1.MoveNext())
            {
                // The counts are equal here, so this MoveNext always succeeds alongside the first.
                myEnumerator2.MoveNext();
                ConfigProcess cp1 = (ConfigProcess)myEnumerator1.Current;
                ConfigProcess cp2 = (ConfigProcess)myEnumerator2.Current;

                if (!cp1.Identic(cp2, ref how))
                {
                    // There is no break, so every pair is still compared and each
                    // ConfigProcess.Identic can update how.
                    returnValue = false;
                }
            }

            return returnValue;
        }

        public virtual ConfigComputer Clone()
        {
            // The default name and process set by the constructor are replaced just below.
            ConfigComputer cComputer = new ConfigComputer();

            cComputer.m_ComputerName = this.m_ComputerName;
            cComputer.m_ProcessesList = new System.Collections.ArrayList();

            foreach (ConfigProcess cp in m_ProcessesList)
            {

                cComputer.m_ProcessesList.Add(cp.Clone());
            }

            return cComputer;
        }
    }

}
