/*
 * Streams a tabular result onto the given stream as one indented UTF-8 JSON object, shaped as
 * {start, end, columns, optional properties, rows, errors}. A small finite state machine forces
 * the calls into that order. Each public write method applies a condition to the machine and
 * checks the resulting state before emitting JSON. The transitions that open and close the rows
 * array carry those writes as actions, so the array opens on the first row and closes on the next
 * section or on disposal. Dispose closes the root object and the stream, and a call made out of
 * order throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Newtonsoft.Json;
using EntityType = Ralralor.Sri.Mapping.Api.Constant.EntityType;

namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    public class LocalDataWriter : ILocalDataWriter
    {
        /// <summary>
        /// The possible conditions
        /// </summary>
        private enum Condition
        {
            /// <summary>
            /// These are the inputs fed to the state machine; a transition fires only when the
            /// applied set of conditions equals its own set exactly.
            /// </summary>
            StartMessage,

            WriteProperty,

            WriteRow,

            WriteErrorMessage,

            WriteDescription,

            Close
        }

        /// <summary>
        /// The states
        /// </summary>
        private enum State
        {
            /// <summary>
            /// None is the result of a call with no matching transition. TryTransition then throws,
            /// and because no transition leaves None, every later write call fails as well.
            /// </summary>
            None,
            NotStarted,
            StartedMessage,

            WroteProperty,

            WroteARows,

            WroteErrorMessages,

            WroteDescriptions,

            /// <summary>
            /// Reached by Close; the Closed-to-Closed transition lets Close be applied again
            /// without error.
            /// </summary>
            Closed
        }

        /// <summary>
        /// The allowed transitions
        /// </summary>
        private class Transition
        {
            /// <summary>
            /// The conditions are copied into a HashSet, so duplicates collapse and GetNextState
            /// can compare them with SetEquals regardless of order.
            /// </summary>
            public Transition(State fromState, State targetState, Action transitionAction, params Condition[] conditions)
            {
                if (conditions == null)
                {
                    throw new ArgumentNullException(nameof(conditions));
                }

                this.FromState = fromState;
                this.TargetState = targetState;
                this.TransitionAction = transitionAction;
                this.Conditions = new HashSet<Condition>(conditions);
            }

            public State FromState { get; }

            public System.Collections.Generic.ISet<Condition> Conditions { get; }

            public State TargetState { get; }

            public Action TransitionAction { get; }
        }

        /// <summary>
        /// Finite state machine
        /// </summary>
        private class StateMachine
        {
            /// <summary>
            /// Holds the states entered so far. The start state is never added, so NotStarted does
            /// not appear in this set.
            /// </summary>
            private readonly ISet<State> _visited;

            private readonly IList<Transition> _transitions;

            public State Current { get; set; }

            public StateMachine(State start, IList<Transition> transitions)
            {
                this._transitions = transitions;
                this.Current = start;
                this._visited = new HashSet<State>();
            }

            /// <summary>
            /// Moves to the next state and records it. Entering a state that was already entered
            /// throws, while a self-loop such as WroteARows to WroteARows is allowed because start
            /// equals Current.
            /// </summary>
            public void Apply(ISet<Condition> conditions)
            {
                State start = this.Current;
                this.Current = this.GetNextState(conditions);
                // For example, errors, then descriptions, then errors again would re-enter
                // WroteErrorMessages and throw here.
                if (start != this.Current && !this._visited.Add(this.Current))
                {
                    throw new InvalidOperationException("The state " + this.Current + " already visited");
                }
            }

            public void Apply(params Condition[] conditions)
            {
                this.Apply(new HashSet<Condition>(conditions));
            }

            public State GetNextState(ISet<Condition> conditions)
            {
           	    // Transitions are scanned in list order, and the first one whose source state and
           	    // condition set both match wins.
           	    foreach (var transition in this._transitions)
            	{
            		var rightState = transition.FromState.Equals(this.Current);
            		var rightConditions = transition.Conditions.SetEquals(conditions);
            		if ((rightState && rightConditions))
            		{
            		    // The action runs before Current is reassigned, so StartRowsArray or
            		    // EndRowsArray emits its JSON while the machine still holds the old state.
            		    transition.TransitionAction?.Invoke();
            		    return transition.TargetState;
            		}
            	}
          
                // No match moves the machine to None; the caller decides whether that counts as an
                // error.
                return State.None;
            }
        }

        private readonly System.IO.TextWriter textWriter;

        private bool disposed;



        /// <summary>
        /// The entity streaming writer
        /// </summary>
        private readonly EntityStreamingWriter entityStreamingWriter;

        /// <summary>
        /// The sri json writer
        /// </summary>
        protected JsonWriter writer;

        private readonly StateMachine _stateMachine;

        public LocalDataWriter(Stream response)
        {
            // UTF8Encoding(false) writes no byte order mark at the start of the stream.
            this.textWriter = new System.IO.StreamWriter(response, new UTF8Encoding(false));

            this.writer = new JsonTextWriter(this.textWriter)
            {
                Formatting = Formatting.Indented
            };


            // Only StartMessage can leave NotStarted, so any other first call ends in None and
            // throws.
            var notStarted = new Transition(State.NotStarted, State.StartedMessage, null,
                Condition.StartMessage);

            var writeProperty = new Transition(State.StartedMessage, State.WroteProperty, null,
                Condition.WriteProperty);

            // Both transitions into WroteARows carry StartRowsArray, so the first row emits the
            // "rows" name and the opening bracket before itself. Later rows use the WroteARows
            // self-loop, which has no action.
            var startedRowsFromStart = new Transition(State.StartedMessage, State.WroteARows,
                this.StartRowsArray, Condition.WriteRow);

            var startedRowsFromWriteProp = new Transition(State.WroteProperty, State.WroteARows,
               this.StartRowsArray, Condition.WriteRow);

            // Properties are only allowed before rows, and errors may follow the start, the
            // properties or the rows. Leaving WroteARows for any later section or for Close runs
            // EndRowsArray, so the rows array is closed first.
            var transitions = new[]
            {
                notStarted,
                writeProperty,
                startedRowsFromStart,
                startedRowsFromWriteProp,
                new Transition(State.WroteARows, State.WroteARows, null,
                    Condition.WriteRow),
                new Transition(State.WroteProperty, State.WroteProperty, null,
                    Condition.WriteProperty),
                // metadata
                new Transition(State.WroteARows, State.WroteDescriptions, this.EndRowsArray, Condition.WriteDescription),
                new Transition(State.WroteARows, State.WroteErrorMessages, this.EndRowsArray, Condition.WriteErrorMessage),
                new Transition(State.WroteARows, State.Closed, this.EndRowsArray, Condition.Close),
                new Transition(State.WroteErrorMessages, State.Closed, null, Condition.Close),
                new Transition(State.WroteDescriptions, State.Closed, null, Condition.Close),
                new Transition(State.Closed, State.Closed, null,
                    Condition.Close),

                new Transition(State.WroteErrorMessages, State.WroteDescriptions, null,
                    Condition.WriteDescription),
                new Transition(State.WroteDescriptions, State.WroteErrorMessages, null,
                    Condition.WriteErrorMessage),
                new Transition(State.StartedMessage, State.WroteErrorMessages, null,
                    Condition.WriteErrorMessage),
                new Transition(State.WroteProperty, State.WroteErrorMessages, null,
                    Condition.WriteErrorMessage)
            };
            // The entity writer shares this JsonWriter, so the entities it writes land inside
            // whatever array or object is currently open here.
            this.entityStreamingWriter = new EntityStreamingWriter(this.writer);
            this._stateMachine = new StateMachine(State.NotStarted, transitions);
        }

        /// <summary>
        /// Opens the rows array inside the root object; it is invoked only as a transition action
        /// on the first row.
        /// </summary>
        private void StartRowsArray()
        {
            this.writer.WritePropertyName("rows");
            this.writer.WriteStartArray();
        }

        private void EndRowsArray()
        {
            this.writer.WriteEndArray();
        }

        /// <summary>
        /// Ends the object.
        /// </summary>
        /// <param name="writer">The writer.</param>
        private void EndObject(JsonWriter writer)
        {
            writer.WriteEndObject();
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        private State CurrentState { get; set; }

        /// <summary>
        /// Sets the descriptions for a given columns. They are not written as a separate section and are ignored.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="valueDescriptions">The descriptions.</param>
        public void SetDescriptions(string columnName, Dictionary<string, string> valueDescriptions)
        {
        }

        /// <summary>
        /// Applies one condition and throws unless the machine landed on the state the caller
        /// expects. Any matching transition action has already run by then.
        /// </summary>
        private void TryTransition(Condition condition, State expected)
        {
            this._stateMachine.Apply(condition);
            if (this._stateMachine.Current != expected)
            {
                throw new InvalidOperationException("Invalid state");
            }
        }

        /// <summary>
        /// Creates the object that represents the columns and the beginning of data.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="start">The starting index, -1 meaning that the message starts from beginning</param>
        /// <param name="end">The ending index, -1 meaning that the message ends after the last item</param>
        public void StartMessage(IList<string> columns, int start, int end)
        {
            // This must be the first call; a second StartMessage finds no transition from
            // StartedMessage and throws.
            this.TryTransition(Condition.StartMessage, State.StartedMessage);

            // Opens the root object that Dispose later closes.
            this.writer.WriteStartObject();
            // Start and end are written exactly as passed, with no range check.
            this.WriteStartEnd(start, end);
            this.writer.WritePropertyName("columns");
            this.writer.WriteStartArray();
            foreach (string column in columns)
            {
                this.writer.WriteValue(column);
            }

            this.writer.WriteEndArray();
        }

        private void WriteStartEnd(int start, int end)
        {
            this.writer.WritePropertyName("start");
            this.writer.WriteValue(start);
            this.writer.WritePropertyName("end");
            this.writer.WriteValue(end);
        }

        /// <summary>
        /// Writes the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void WriteProperty(string name, object value)
        {
            // Allowed after StartMessage or another property; once rows have started, this throws.
            this.TryTransition(Condition.WriteProperty, State.WroteProperty);

            this.writer.WritePropertyName(name);
            // The token type follows the runtime type of value.
            this.writer.WriteValue(value);
        }

        /// <summary>
        /// Creates the object that represents a row.
        /// This is an array of arrays
        /// </summary>
        /// <param name="values">The array that represents a row.</param>
        public void WriteRow(params string[] values)
        {
            // Each row becomes its own inner array, giving an array of arrays. The outer rows
            // array itself is opened by the transition action on the first row.
            this.TryTransition(Condition.WriteRow, State.WroteARows);
            this.writer.WriteStartArray();
            foreach (string value in values)
            {
                this.writer.WriteValue(value);
            }

            this.writer.WriteEndArray();
        }

        public void WriteRow(params object[] values)
        {
            this.TryTransition(Condition.WriteRow, State.WroteARows);
            this.writer.WriteStartArray();
            foreach (object value in values)
            {
                this.writer.WriteValue(value);
            }

            this.writer.WriteEndArray();
        }

        /// <summary>
        /// Each code entity is written through the shared entity writer as an element of this row's
        /// array.
        /// </summary>
        public void WriteRow(params LocalCodeEntity[] values)
        {
            this.TryTransition(Condition.WriteRow, State.WroteARows);
            this.writer.WriteStartArray();
            foreach (LocalCodeEntity localCode in values)
            {
      
                this.entityStreamingWriter.Write(localCode);
            }

            this.writer.WriteEndArray();

        }

        public void Dispose()
        {
           this.Dispose(true);
        }

        /// <summary>
        /// A second Dispose returns at once because the machine is already Closed.
        /// </summary>
        private void Dispose(bool managed)
        {
            if (this._stateMachine.Current == State.Closed)
            {
                return;
            }

            // Apply is called directly rather than through TryTransition. So a Close from a state
            // with no Close transition, such as StartedMessage, moves to None instead of throwing,
            // and the cleanup below still runs.
            this._stateMachine.Apply(Condition.Close);

            if (managed)
            {
                if (this.writer != null)
                {
                    // Closes the root object opened by StartMessage when it is the innermost open
                    // container. When coming from WroteARows, the rows array was already closed by
                    // the transition action.
                    if (this.writer.WriteState == WriteState.Object)
                    {
                        this.writer.WriteEndObject();
                    }

                    // With Json.NET's default CloseOutput, closing the JSON writer also closes the
                    // StreamWriter and the stream beneath it.
                    this.writer.Flush();
                    this.writer.Close();
                }

                if (this.textWriter != null)
                {
                    // This branch flushes and closes the text writer only when the JSON writer was
                    // set to leave its output open.
                    if (!this.writer.CloseOutput)
                    {
                        this.textWriter.Flush();
                        this.textWriter.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the object that represents the errors.
        /// </summary>
        /// <param name="errorMessages">The error messages.</param>
        public void WriteErrors(IList<string> errorMessages)
        {
            // Errors may follow the start, the properties or the rows; when coming from
            // WroteARows, the transition first closes the rows array.
            this.TryTransition(Condition.WriteErrorMessage, State.WroteErrorMessages);

            this.writer.WritePropertyName("errors");
            this.writer.WriteStartArray();
            foreach (string errorMessage in errorMessages)
            {
                this.writer.WriteValue(errorMessage);
            }

            this.writer.WriteEndArray();
        }

        /// <summary>
        /// Follows the same layout as the string overload, but StartSection is called with the
        /// column descriptor type first, and each column is written as a full entity through the
        /// shared entity writer.
        /// </summary>
        public void StartMessage(IList<DataSetColumnEntity> columns, int start, int end)
        {
            this.TryTransition(Condition.StartMessage, State.StartedMessage);
            this.writer.WriteStartObject();
            this.WriteStartEnd(start, end);
            this.writer.WritePropertyName("columns");
            this.entityStreamingWriter.StartSection(EntityType.ColumnDescriptorEntity);
            this.writer.WriteStartArray();
            foreach (DataSetColumnEntity col in columns)
            {
                this.entityStreamingWriter.Write(col);
            }

            this.writer.WriteEndArray();
        }

        /// <summary>
        /// Applies no condition, so it can be called in any state and leaves the machine unchanged.
        /// It writes a self-contained object holding Status, as the enum name, and Message.
        /// </summary>
        public void WriteStatus(StatusType status, string message)
        {
            this.writer.WriteStartObject();
            this.writer.WritePropertyName("Status");
            this.writer.WriteValue(status.ToString());
            this.writer.WritePropertyName("Message");
            this.writer.WriteValue(message);
            this.writer.WriteEndObject();
        }

    }
}
