using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    public class stack<T> : IEnumerable<T>
    {
        public stack()
        {
            seq_ = new List<T>(8);
        }

        public stack(int n)
        {
            seq_ = new List<T>(n);
        }

        /// <summary>
        /// Throws on an empty stack since RemoveAt gets -1.
        /// </summary>
        public void pop()
        {
            seq_.RemoveAt(seq_.Count - 1);
        }

        /// <summary>
        /// Removes the top n items; n larger than height() makes lo negative and throws.
        /// </summary>
        public void pop(int n)
        {
            int lo = seq_.Count - n;
            seq_.RemoveRange(lo, n);
        }

        public void push(T t)
        {
            seq_.Add(t);
        }

        public int height()
        {
            return seq_.Count;
        }

        /// <summary>
        /// Index 0 is the top (last pushed) element, height()-1 the bottom; an index outside that
        /// range throws from the list.
        /// </summary>
        public T this[int i]
        {
            // 0 based 
            get
            {
                return seq_[seq_.Count - 1 - i];
            }
        }

        /// <summary>
        /// Enumeration runs bottom to top, the reverse of the indexer's order.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)seq_).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<T> seq_;
    }

    public class slice<T>
    {
        public slice(stack<T> stack, int range)
        {
            stack_ = stack;
            range_ = range;
        }
        public T this[int i]
        {
            get
            {
                return stack_[range_ - i];
            }
        }
        private stack<T> stack_;
        private int range_;
    }


    public class position
    {
        // Initial position
        public const int initial_column = 0;
        public const int initial_line = 1;

        // Current position
        public string filename;
        public int line;
        public int column;

        public position()
        {
            this.filename = null;
            line = (int)initial_line;
            column = (int)initial_column;
        }

        // constructor.  coppies the fields of from
        public position(position from)
        {
            copy(from);
        }

        // copys the fields of the from
        public void copy(position from)
        {
            filename = from.filename;
            line = from.line;
            column = from.column;
        }

        /// <summary>
        /// Moving to a new line always resets the column, so count 0 still returns to column 0.
        /// </summary>
        public void lines(int count)
        {
            column = initial_column;
            line = line + count;
        }

        public void lines()
        {
            lines(1);
        }

        public void columns(int count)
        {
            // Column never drops below initial_column; e.g. column 3 with count -5 gives 0, not
            // -2.
            if (initial_column <= column + count)
                column = column + count;
            else
                column = initial_column;

        }

        public void columns()
        {
            columns(1);
        }

        // returns a new position resulting from adding width columns to begin
        public static position operator +(position begin, int width)
        {
            position ret = new position(begin);
            ret.columns(width);
            return ret;
        }

        /// <summary>
        /// Unlike operator +, this mutates pos in place and skips the clamp in columns, so "end++"
        /// in location advances the shared end object.
        /// </summary>
        public static position operator ++(position pos)
        {
            pos.column++;
            return pos;
        }

        /// <summary>
        /// Subtracting width is adding -width, so the same clamp at initial_column applies.
        /// </summary>
        public static position operator -(position begin, int width)
        {
            return begin + -width;
        }

        // returns the string representation of the position 
        public override string ToString()
        {
            // With no filename the output is just "line.column", e.g. "1.0" for a new position.
            string strpos = "";
            if (filename != null)
                strpos = filename + ":";
            strpos += line + "." + column;
            return strpos;
        }
    }

    public class location
    {
        // Beginning of the location
        public position begin;

        // End of the location
        public position end;

        public location()
        {
            begin = new position();
            end = new position();
        }

        // constructor
        public location(location copy)
        {
            begin = new position(copy.begin);
            end = new position(copy.end);
        }

        // Advances by resetting begin to the same value as end
        public void step()
        {
            // Copies values rather than sharing the object, so later changes to end leave begin
            // alone.
            begin.copy(end);
        }
        // adds count columns to end
        public void columns(int count)
        {
            // Operator + returns a fresh position, so end is replaced rather than mutated; any
            // other reference to the old end object keeps its value.
            end += count;
        }

        // only change the end postion (begin does not change)
        public void columns()
        {
            end++;
        }
        // Adds count lines to the end
        public void lines(int count)
        {
            end.lines(count);
        }

        // Adds count line to the end
        public void lines()
        {
            this.end.lines(1);
        }
        // Returns a location with the begin of begin and the end of end
        public static location operator +(location begin, location end)
        {
            // The copy constructor gives fresh positions, so the result shares no position with
            // either operand.
            location ret = new location(begin);
            ret.end = new position(end.end);
            return ret;
        }

        // Returns a new location with begin set to the begin and the end set to end plus width number of columns.
        public static location operator +(location begin, int width)
        {
            Udb.location ret = new Udb.location(begin);
            ret.columns(width);
            return ret;
        }

        // Returns the string representation of this location
        //--
        // If end has a filename and it differs from the filename of begin, the entire positions of begin and end are
        // returned seperated by a '-'.
        // Otherwise, if the lines in begin and end are not the same, returns begin-end.line.end.column
        // Otherwise, if the columns in begin and end are not the same, returns begin-end.column
        // Otherwise returns begin.ToString()
        public override string ToString()
        {
            string ret = "";
            position pend = this.end;
            ret = begin.ToString();
            // A null end filename never forces the full form, so an end without a filename prints
            // relative to begin.
            if (pend.filename != null && (begin.filename == null
                                              || begin.filename != pend.filename))
            {
                ret += "-" + pend.ToString();
            }
            else if (begin.line != pend.line)
            {
                // Begin's own filename is not repeated, e.g. "f:3.4-5.2".
                ret += "-" + pend.line.ToString() + "." + (pend.column).ToString();
            }
            else if (begin.column != pend.column)
            {
                ret += "-" + pend.column;
            }
            return ret;
        }
    }
}
