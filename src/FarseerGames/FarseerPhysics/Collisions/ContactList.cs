/*
 * A list of contacts that adds a linear search returning the index of the first element equal to a
 * given contact under the == operator.
 */
using System.Collections.Generic;

namespace FarseerGames.FarseerPhysics.Collisions {
    public class ContactList : List<Contact> {
        private int _index = -1;

        public ContactList(int capacity) : base(capacity) { }
        public ContactList(ContactList contactList) : base(contactList) {
        }

        /// <summary>
        /// The result is also kept in _index, which is reset to -1 before each scan, so an empty
        /// list or a contact that is not present gives -1.
        /// </summary>
        public int IndexOfSafe(Contact contact) {
            _index = -1;
            for (int i = 0; i < Count; i++) {
                if (this[i] == contact) {
                    _index = i;
                    break;
                }
            }
            return _index;
        }
    }
}
