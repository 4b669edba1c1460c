/*
 * Parses audit event messages one character at a time and raises an event for each completed topic
 * with its key-value items. After matching the mnemonic, SessionListener hands over characters,
 * and Parse dispatches on the current state. Parse returns true on a '#' that ends the command, so
 * the listener goes back to looking for '$'. State persists between commands, so a '#' inside the
 * argument list lets the arguments continue in the next AUD message after a ':'. One AuditLogItem
 * is reused throughout, which is why the event args take a copy.
 */
using NetTools.Model.Audit;
using System;
using System.Collections.Generic;

namespace NetTools.Model.Socket.Commands
{
    /// <summary>
    /// Copies the topic and items, so handlers keep them after the parser clears the shared item
    /// for the next message.
    /// </summary>
    public class AuditLogItemEventArgs : EventArgs
    {
        public readonly AuditLogItem AuditLogItem;

        public AuditLogItemEventArgs(AuditLogItem auditLogItem)
        {
            AuditLogItem = new AuditLogItem
            {
                Topic = auditLogItem.Topic,
                Items = new List<KeyValuePair<string, string>>(auditLogItem.Items)
            };
        }
    }

    public class AuditEventCommand : IAuditEventCommand
    {
        private const string Mnemonic = "AUD";

        /// <summary>
        /// Reused for every message; its Topic and Items are cleared right after each event is
        /// raised.
        /// </summary>
        private readonly AuditLogItem _auditLogItem;
        private string _key;
        private string _value;
        private State _state;

        private enum State
        {
            WaitingForColon,
            /// <summary>
            /// Entered when a '#' arrives while a key is being read; the next ':' resumes key
            /// reading, with the partly read key and the items gathered so far still held.
            /// </summary>
            WaitingForContinuationColon,
            ReadingTopic,
            WaitingForArgsStart,
            WaitingForKey,
            WaitingForValue,
            WaitingForArgsEnd

        }

        public AuditEventCommand()
        {
            _auditLogItem = new AuditLogItem();
            _key = "";
            _value = "";
        }

        public event EventHandler<AuditLogItemEventArgs> AuditLogItemEvent;

        public bool IsMnemonic(string input)
        {
            return input == Mnemonic;
        }

        /// <summary>
        /// Returns true only for the character that finishes a command. The first three states can
        /// never finish one. For example, ":"Login":{user:admin,result:ok}#" yields topic Login
        /// with two items and returns true on the '#'.
        /// </summary>
        public bool Parse(char c)
        {
            var lastCharacterOfCommand = false;
            switch (_state)
            {
                case State.WaitingForColon:
                    WaitingForColon(c);
                    break;
                case State.WaitingForContinuationColon:
                    WaitingForContinuationColon(c);
                    break;
                case State.ReadingTopic:
                    ReadingTopic(c);
                    break;
                case State.WaitingForArgsStart:
                    lastCharacterOfCommand = WaitingForArgsStart(c);
                    break;
                case State.WaitingForKey:
                    lastCharacterOfCommand = WaitingForKey(c);
                    break;
                case State.WaitingForValue:
                    lastCharacterOfCommand = WaitingForValue(c);
                    break;
                case State.WaitingForArgsEnd:
                    lastCharacterOfCommand = WaitingForArgsEnd(c);
                    break;
            }

            return lastCharacterOfCommand;
        }

        /// <summary>
        /// Characters before the first ':' are ignored, so any stray text between the mnemonic and
        /// the topic is skipped.
        /// </summary>
        private void WaitingForColon(char c)
        {
            if (c == ':')
            {
                _auditLogItem.Topic = "";
                _state = State.ReadingTopic;
            }
        }

        private void WaitingForContinuationColon(char c)
        {
            if (c == ':')
            {
                _state = State.WaitingForKey;
            }
        }

        /// <summary>
        /// Quotes are dropped and a ':' ends the topic, so a topic cannot contain ':'; for example,
        /// "Login": gives Login.
        /// </summary>
        private void ReadingTopic(char c)
        {
            if (c == ':')
            {
                _state = State.WaitingForArgsStart;
            }
            else if (c =='"')
            { }
            else
            { _auditLogItem.Topic += c; }
        }

        private bool WaitingForArgsStart(char c)
        {
            var lastCharacterOfCommand = false;
            if (c == '{')
            {
                _key = "";
                _state = State.WaitingForKey;
            }
            else if (c == ' ')
            {
                //ignore space   
            }
            else
            {
                // Any character other than '{' or a space ends the command without an event; the
                // topic is discarded when the next ':' resets it.
                _state = State.WaitingForColon;
                lastCharacterOfCommand = true;
            }

            return lastCharacterOfCommand;
        }

        private bool WaitingForKey(char c)
        {
            var lastCharacterOfCommand = false;
            // Ends the command early without raising an event; the open item continues in a later
            // AUD message through WaitingForContinuationColon.
            if (c == '#')
            {
                _state = State.WaitingForContinuationColon;
                lastCharacterOfCommand = true;
            }
            else if (c == ':')
            {
                _state = State.WaitingForValue;
            }
            else
            {
                _key += c;
            }
            return lastCharacterOfCommand;
        }

        private bool WaitingForValue(char c)
        {
            var lastCharacterOfCommand = false;
            // Nothing is trimmed, so "a: b" stores key "a" and value " b". Values cannot contain
            // ',' or '}', and keys cannot contain ':' or '#'.
            if (c == ',')
            {
                var kvp = new KeyValuePair<string, string>(_key, _value);
                _auditLogItem.Items.Add(kvp);
                _key = "";
                _value = "";
                _state = State.WaitingForKey;
            }
            else if (c == '}')
            {
                var kvp = new KeyValuePair<string, string>(_key, _value);
                _auditLogItem.Items.Add(kvp);
                _key = "";
                _value = "";
                _state = State.WaitingForArgsEnd;
                // Raised synchronously before Topic and Items are cleared; the event args copy
                // them, so handlers see the complete message.
                AuditLogItemEvent?.Invoke(this, new AuditLogItemEventArgs(_auditLogItem));
                _auditLogItem.Topic = "";
                _auditLogItem.Items.Clear();
            }
            else
            {
                _value += c;
            }

            return lastCharacterOfCommand;
        }

        private bool WaitingForArgsEnd(char c)
        {
            var lastCharacterOfCommand = false;

            // After a '}', a '#' ends the command and a quote starts another topic in the same
            // command. Line breaks are skipped, and any other character returns to waiting for ':'
            // without ending the command.
            if (c == '#')
            {
                lastCharacterOfCommand = true;
                _state = State.WaitingForColon;
            }
            else if (c =='"')
            {
                _state = State.ReadingTopic;
            }
            else if (c == '\r' || c == '\n')
            { }
            else
            {
                _state = State.WaitingForColon;
            }

            return lastCharacterOfCommand;
        }

    }
}
