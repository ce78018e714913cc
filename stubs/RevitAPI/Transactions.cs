// Stand-in for Revit's API (RevitAPI.dll): not the real library. Transactions and groups with real undo (a snapshot
// of the document taken at Start), and failure processing at Commit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB.Events;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB {
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }

    /// <summary>Copies the fields of an object (lists and dictionaries by value, the rest by reference: the values the
    /// stand-in keeps in fields are immutable or replaced whole) and puts them back.</summary>
    internal static class Snapshot {
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        private static FieldInfo[] Fields(Type type) {
            lock (s_fields) {
                if (!s_fields.TryGetValue(type, out FieldInfo[] fields)) {
                    List<FieldInfo> list = new List<FieldInfo>();
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                        list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => !f.IsInitOnly));
                    }
                    s_fields[type] = fields = list.ToArray();
                }
                return fields;
            }
        }

        private static object Copy(object value) {
            if (value is IDictionary d) {
                IDictionary c = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry kv in d) c.Add(kv.Key, kv.Value);
                return c;
            }
            if (value is IList l && value.GetType().IsGenericType) {
                IList c = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in l) c.Add(o);
                return c;
            }
            return value;
        }

        internal static object[] Take(object o) => Fields(o.GetType()).Select(f => Copy(f.GetValue(o))).ToArray();

        internal static void Put(object o, object[] values) {
            FieldInfo[] fields = Fields(o.GetType());
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(o, Copy(values[i]));
        }
    }

    public class Transaction : IDisposable {
        private readonly Document m_doc;
        private string m_name;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;
        private Document.State m_state;
        internal readonly List<FailureMessage> m_failures = new List<FailureMessage>();

        public Transaction(Document document) : this(document, null) { }
        public Transaction(Document document, string name) { m_doc = document; m_name = name; }

        public TransactionStatus Start() => Start(m_name);

        /// <summary>Starts it (a name is needed; no other transaction may be open) and snapshots the document.</summary>
        public TransactionStatus Start(string transactionName) {
            if (m_status == TransactionStatus.Started) throw new RevitInvalidOperationException("The transaction has already been started.");
            if (string.IsNullOrEmpty(transactionName)) throw new RevitInvalidOperationException("The transaction has no name.");
            if (m_doc.m_transaction != null) throw new RevitInvalidOperationException("Another transaction is already open in the document.");
            m_name = transactionName;
            m_failures.Clear();
            m_state = m_doc.Capture();
            m_doc.m_transaction = this;
            return m_status = TransactionStatus.Started;
        }

        /// <summary>Raises FailuresProcessing with the failures posted in it; rolls back when a handler asked to.</summary>
        public TransactionStatus Commit() {
            CheckStarted();
            FailuresProcessingEventArgs args = new FailuresProcessingEventArgs(new FailuresAccessor(m_name, m_failures));
            m_doc.m_application.RaiseFailuresProcessing(args);
            m_doc.m_transaction = null;
            // Pending failures, errors included, never stop the commit in this stub; in Revit,
            // unresolved errors lead to the error dialog or a roll back.
            if (args.m_rollBack) {
                m_doc.Restore(m_state);
                return m_status = TransactionStatus.RolledBack;
            }
            m_doc.m_modified = true;
            return m_status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack() {
            CheckStarted();
            m_doc.m_transaction = null;
            m_doc.Restore(m_state);
            return m_status = TransactionStatus.RolledBack;
        }

        public TransactionStatus GetStatus() => m_status;

        public void Dispose() {
            if (m_status == TransactionStatus.Started) RollBack();
        }

        private void CheckStarted() {
            if (m_status != TransactionStatus.Started) throw new RevitInvalidOperationException("The transaction has not been started or has already ended.");
        }
    }

    public class TransactionGroup : IDisposable {
        private readonly Document m_doc;
        private string m_name;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;
        private Document.State m_state;

        public TransactionGroup(Document document) { m_doc = document; }

        public TransactionStatus Start() => Start(m_name);

        /// <summary>Starts it (groups nest; not inside an open transaction) and snapshots the document.</summary>
        public TransactionStatus Start(string transactionName) {
            if (m_status == TransactionStatus.Started) throw new RevitInvalidOperationException("The group has already been started.");
            if (m_doc.m_transaction != null) throw new RevitInvalidOperationException("A group cannot start while a transaction is open.");
            m_name = transactionName ?? m_name;
            m_state = m_doc.Capture();
            m_doc.m_groups.Add(this);
            return m_status = TransactionStatus.Started;
        }

        public TransactionStatus Assimilate() {
            End();
            return m_status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack() {
            End();
            m_doc.Restore(m_state);
            return m_status = TransactionStatus.RolledBack;
        }

        public void Dispose() {
            if (m_status != TransactionStatus.Started) return;
            m_doc.m_transaction?.RollBack();
            while (m_doc.m_groups.Count > 0 && m_doc.m_groups[m_doc.m_groups.Count - 1] != this) m_doc.m_groups[m_doc.m_groups.Count - 1].Dispose();
            RollBack();
        }

        private void End() {
            if (m_status != TransactionStatus.Started) throw new RevitInvalidOperationException("The group has not been started or has already ended.");
            if (m_doc.m_transaction != null) throw new RevitInvalidOperationException("A transaction is still open in the group.");
            if (m_doc.m_groups[m_doc.m_groups.Count - 1] != this) throw new RevitInvalidOperationException("An inner group is still open.");
            m_doc.m_groups.RemoveAt(m_doc.m_groups.Count - 1);
        }
    }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }
    public enum FailureProcessingResult { Continue, ProceedWithRollBack, ProceedWithCommit, WaitForUserInput }

    public class FailureDefinitionId {
        /// <summary>
        /// The guid is ignored in this stub, so all ids are alike; Revit's FailureDefinitionId
        /// keeps it and returns it from its Guid property.
        /// </summary>
        public FailureDefinitionId(Guid guid) { }
    }

    public class FailureMessage {
        /// <summary>Stand-in only: in Revit the severity comes from the registered failure definition.</summary>
        public FailureMessage(FailureDefinitionId id, FailureSeverity severity) { Severity = severity; }
        internal FailureSeverity Severity { get; }
    }

    public class FailureMessageKey {
        internal FailureMessageKey() { }
    }

    public class FailureMessageAccessor {
        internal readonly FailureMessage m_message;
        internal FailureMessageAccessor(FailureMessage message) { m_message = message; }
        public FailureSeverity GetSeverity() => m_message.Severity;
    }

    public class FailuresAccessor {
        private readonly string m_name;
        private readonly List<FailureMessageAccessor> m_pending;

        internal FailuresAccessor(string transactionName, IEnumerable<FailureMessage> failures) {
            m_name = transactionName;
            m_pending = failures.Select(f => new FailureMessageAccessor(f)).ToList();
        }

        public string GetTransactionName() => m_name;
        public IList<FailureMessageAccessor> GetFailureMessages() => m_pending.ToList();
        public void ResolveFailure(FailureMessageAccessor failure) => m_pending.Remove(failure);
        /// <summary>
        /// Any message, errors included, is dropped in this stub; Revit's DeleteWarning accepts
        /// warnings only.
        /// </summary>
        public void DeleteWarning(FailureMessageAccessor failure) => m_pending.Remove(failure);
    }
}

namespace Autodesk.Revit.DB.Events {
    public class FailuresProcessingEventArgs : EventArgs {
        private readonly FailuresAccessor m_accessor;
        /// <summary>Set once any handler asked for ProceedWithRollBack.</summary>
        internal bool m_rollBack;

        internal FailuresProcessingEventArgs(FailuresAccessor accessor) { m_accessor = accessor; }
        public FailuresAccessor GetFailuresAccessor() => m_accessor;
        /// <summary>
        /// Only ProceedWithRollBack has an effect in this stub. Revit also acts on the other
        /// results, for example by running failure processing again on ProceedWithCommit.
        /// </summary>
        public void SetProcessingResult(FailureProcessingResult result) {
            m_rollBack |= result == FailureProcessingResult.ProceedWithRollBack;
        }
    }
}
