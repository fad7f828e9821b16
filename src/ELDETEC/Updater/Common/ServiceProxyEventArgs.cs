/*
 * Delegates and event-argument classes through which the update service reports the end of its
 * asynchronous calls. Each argument class keeps the raw results array and exposes element 0, cast
 * to its type, as Result. Result first calls RaiseExceptionIfNecessary, so reading it after a
 * failed or cancelled call throws instead of returning a value. The constructors are internal, so
 * these objects can only be created inside this assembly. ProductPatcher consumes
 * GetUpdateInformationCompletedEventArgs and checks Error before it reads Result.
 */
#pragma warning disable 1591

namespace ELDETEC.Updater.Common {
    using System;
    using System.ComponentModel;

    public delegate void GetUpdateVersionCompletedEventHandler(object sender, GetUpdateVersionCompletedEventArgs e);

    public delegate void GetUpdateSetupCompletedEventHandler(object sender, GetUpdateSetupCompletedEventArgs e);

    public delegate void GetUpdateInformationCompletedEventHandler(object sender, GetUpdateInformationCompletedEventArgs e);

    public delegate void FirstRunCompletedEventHandler(object sender, FirstRunCompletedEventArgs e);

    public class GetUpdateVersionCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Holds what the service call returned; only element 0 is read.
        /// </summary>
        private object[] results;

        internal GetUpdateVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Per AsyncCompletedEventArgs, this throws a TargetInvocationException wrapping Error when
        /// the call failed and an InvalidOperationException when it was cancelled.
        /// </summary>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public class GetUpdateSetupCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUpdateSetupCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public class GetUpdateInformationCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUpdateInformationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The cast returns null when element 0 is null, so handlers must still check the result
        /// for null.
        /// </summary>
        public UpdateInformation Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UpdateInformation)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Has no Result; only Error, Cancelled and UserState describe the call.
    /// </summary>
    public class FirstRunCompletedEventArgs : AsyncCompletedEventArgs {
        internal FirstRunCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}
#pragma warning restore 1591
