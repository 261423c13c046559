/*
 * Maps test driver IDs to assembly paths, kept in an XML file whose location comes from
 * UniteRegistryHLM. Load reads every TestDriver element into an in-memory table; Resolve and
 * TestDriverIDs read that table. AddTestDriver and RemoveTestDriver rewrite the file under an
 * exclusive file lock and then update the table, so the file is the source and the table a cache
 * that is only current after Load or after this instance's own edits. All table access is locked
 * on the table itself.
 */
using System;
using System.Xml;
using System.Collections;
using Cyrarel.Unite.Internal;
using Cyrarel.Unite.Common;

namespace Cyrarel.Unite.Internal {

    public class TestDriverRegistry : ITestDriverRegistry {

        protected XmlDocument registryDoc = new XmlDocument();
        /// <summary>
        /// Keys are driver IDs, values are assembly paths as strings.
        /// </summary>
        protected Hashtable testDrivers = new Hashtable();

        protected const string tagTDRegistry = "TestDriverRegistry";
        protected const string tagTestDriver = "TestDriver";
        protected const string attrTestDriverID = "TestDriverID";
        protected const string attrTestDriverAssembly = "Assembly";

        private string fileLocation = UniteRegistryHLM.UniteTdDriverRegistryFile;

        public string[] TestDriverIDs
        {
            get
            {
                string[] result;

                lock (this.testDrivers)
                {
                    // Copying under the lock gives the caller a snapshot that later edits do not
                    // change.
                    result = new string[this.testDrivers.Keys.Count];
                    this.testDrivers.Keys.CopyTo(result, 0);
                }
                
                return result;
            }
        }


        public TestDriverRegistry() {
        }

        public void Load() {
            XmlDocument doc = new XmlDocument();
            // No resolver, so external entities and DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(this.fileLocation);

            // Matches TestDriver elements at any depth, unlike the edit methods, which look only
            // below a TestDriverRegistry element.
            XmlNodeList xmlTds = doc.GetElementsByTagName(tagTestDriver);

            lock (this.testDrivers)
            {
                // Clear and refill under one lock so readers see either the old table or the full
                // new one.
                this.testDrivers.Clear();
                foreach (XmlNode tdNode in xmlTds)
                {
                    XmlElement xmlTd = (XmlElement)tdNode;
                    // An element lacking either attribute makes the indexer return null and fails
                    // with a NullReferenceException.
                    string tdId = xmlTd.Attributes[attrTestDriverID].Value;
                    string tdAssembly = xmlTd.Attributes[attrTestDriverAssembly].Value;
                    // With duplicate IDs in the file, the first one read wins.
                    if (!this.testDrivers.Contains(tdId))
                        this.testDrivers.Add(tdId, tdAssembly);
                }
            }
        }

        public string Resolve(string TestDriverId) {
            string strTDCodeBase;
            lock(this.testDrivers) {
                // Hashtable returns null for an unknown ID; TestDomain relies on that null to
                // report an unregistered driver.
                strTDCodeBase = (string)this.testDrivers[TestDriverId];
            }
            
            return strTDCodeBase;
        }

        public void AddTestDriver(string TestDriverID, string AssemblyPath) {
            if (TestDriverID.Length==0) {
                throw new UniteException(TEnumUniteHRDef.UNITE_E_ZERO_LENGTH_STR, "The TestDriverID must be defined.");
            }
            if (AssemblyPath.Length==0) {
                throw new UniteException(TEnumUniteHRDef.UNITE_E_TD_NOTFOUND, "The AssemblyPath must be defined.");
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // FileShare.None locks out other readers and writers for the whole read-modify-write,
            // so concurrent edits cannot interleave.
            System.IO.FileStream fs = new System.IO.FileStream(this.fileLocation, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            XmlElement xmlTd = null;
            try {
                doc.Load(fs);

                // Builds "//TestDriverRegistry/TestDriver".
                string xpath = string.Format("//{0}/{1}", tagTDRegistry, 
                    tagTestDriver);

                foreach (XmlNode tdNode in doc.SelectNodes(xpath)) {
                    XmlElement tdElement = tdNode as XmlElement;
                    // Only the first element with the same ID is updated; any later duplicates
                    // stay as they are.
                    if (tdElement != null && tdElement.GetAttribute(attrTestDriverID) == TestDriverID) {
                        xmlTd = tdElement;
                        break;
                    }
                }
                if (xmlTd == null) {
                    XmlElement newTd = doc.CreateElement(tagTestDriver);
                    newTd.SetAttribute(attrTestDriverID, TestDriverID);
                    newTd.SetAttribute(attrTestDriverAssembly, AssemblyPath);

                    // New entries go under the root element.
                    doc.DocumentElement.AppendChild(newTd);
                }
                else {
                    xmlTd.SetAttribute(attrTestDriverAssembly, AssemblyPath);
                }

                // Truncating first keeps a shorter document from leaving old bytes at the end of
                // the file.
                fs.SetLength(0);
                doc.Save(fs);
            }
            finally {
                // Closed on every path, so a failure leaves the file unlocked.
                fs.Close();
            }

            // The cache is updated only after the file was saved, so a failed save leaves both
            // unchanged.
            lock (this.testDrivers) {
                if (xmlTd == null)
                    this.testDrivers.Add(TestDriverID, AssemblyPath);
                else
                    this.testDrivers[TestDriverID] = AssemblyPath;
            }
        }

        public void RemoveTestDriver(string TestDriverID) {
            if (TestDriverID.Length==0) {
                throw new UniteException(TEnumUniteHRDef.UNITE_E_ZERO_LENGTH_STR, "The TestDriverID must be defined.");
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            System.IO.FileStream fs = new System.IO.FileStream(this.fileLocation, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            try {
                doc.Load(fs);

                string xpath = string.Format("//{0}/{1}", tagTDRegistry, 
                    tagTestDriver);

                // Matches are gathered first because removing nodes while walking the selected
                // node list would disturb the enumeration.
                ArrayList tdNodes = new ArrayList();
                foreach (XmlNode tdNode in doc.SelectNodes(xpath)) {
                    XmlElement tdElement = tdNode as XmlElement;
                    // Every element with the ID is removed, duplicates included.
                    if (tdElement != null && tdElement.GetAttribute(attrTestDriverID) == TestDriverID)
                        tdNodes.Add(tdNode);
                }

                foreach (XmlNode tdNode in tdNodes) {
                    doc.DocumentElement.RemoveChild(tdNode);
                }

                fs.SetLength(0);
                doc.Save(fs);
            }
            finally {
                fs.Close();
            }

            lock (this.testDrivers) {
                // Removing an absent key is a no-op.
                this.testDrivers.Remove(TestDriverID);
            }

        }
    }
}
