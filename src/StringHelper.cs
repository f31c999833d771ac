/*
 * Splits a string on any of the given delimiters except inside double quotes, trimming each piece
 * and dropping empty ones.
 */
using System;
using System.Linq;
using System.Text;

    public static class StringHelper {
        public static BetterList<string> split( this string stringToSplit, params char[] delimiters ) {
            var splitList = new BetterList<string>();
            bool inQuotes = false;
            var currentStr = new StringBuilder();
            for ( int i = 0; i < stringToSplit.Length; i++ ) {
                char currentChar = stringToSplit[i];
                // Quote characters are dropped; for example, log "a b" c split on space yields
                // log, a b and c.
                if ( currentChar == '\"' ) {
                    inQuotes = !inQuotes;
                } else if ( delimiters.Contains( currentChar ) && !inQuotes ) {
                    var str = currentStr.ToString().Trim();
                    if ( str != string.Empty )
                        splitList.Add( str );
                    currentStr = new StringBuilder();
                } else {
                    currentStr.Append( currentChar );
                }
            }
            // Flushes the text after the last delimiter; an unclosed quote keeps the rest of the
            // string as one piece.
            var s = currentStr.ToString().Trim();
            if ( s != string.Empty )
                splitList.Add( s );
            return splitList;
        }
    }
