/*
 * Hand-written JSON reader and writer over Hashtable and ArrayList. decode walks a char array with
 * a shared ref index: _lookAhead peeks at the next token through a copied index, _parseValue
 * dispatches on it, nested objects and arrays recurse, and any failure clears the shared success
 * flag so decode returns null. encode turns the same types back into text by recursing through
 * _serializeValue.
 */
using System.Text;
using System.Collections;
using System;
using System.Globalization;

public static class RaJsonUtil {
	/// <summary>
	/// Initial StringBuilder size in characters; builders grow past it as needed.
	/// </summary>
	private const int BUILDER_CAPACITY= 2000;

	/// <summary>
	/// Token codes returned by _nextToken; TOKEN_NONE also signals end of input or an unrecognized
	/// character.
	/// </summary>
	public const int TOKEN_NONE		= 0;
	public const int TOKEN_CURLY_OPEN	= 1;
	public const int TOKEN_CURLY_CLOSE	= 2;
	public const int TOKEN_SQUARED_OPEN	= 3;
	public const int TOKEN_SQUARED_CLOSE	= 4;
	public const int TOKEN_COLON		= 5;
	public const int TOKEN_COMMA		= 6;
	public const int TOKEN_STRING		= 7;
	public const int TOKEN_NUMBER		= 8;
	public const int TOKEN_TRUE		= 9;
	public const int TOKEN_FALSE		= 10;
	public const int TOKEN_NULL		= 11;

	/// <summary>
	/// Numbers parse as double and are cast to float only when i_bUseFloat is set, so a caller
	/// reading 3 gets a boxed 3.0 double or 3f float, never an int.
	/// </summary>
	private static object _parseValue(char[] json, bool i_bUseFloat, ref int index, ref bool success) {
		switch (_lookAhead(json, index)) {
			case TOKEN_STRING:		return _parseString(json, ref index, ref success);
			case TOKEN_NUMBER:		double d = _parseNumber(json, ref index, ref success); if (i_bUseFloat) { return (float)d; } else { return d; }
			case TOKEN_CURLY_OPEN:	return _parseObject(json, i_bUseFloat, ref index, ref success);
			case TOKEN_SQUARED_OPEN:	return _parseArray(json, i_bUseFloat, ref index, ref success);
			case TOKEN_TRUE:		_nextToken(json, ref index); return true;
			case TOKEN_FALSE:		_nextToken(json, ref index); return false;
			case TOKEN_NULL:		_nextToken(json, ref index); return null;
		}

		success = false;

		return null;
	}

	private static string _parseString(char[] json, ref int index, ref bool success) {
		StringBuilder builder = new StringBuilder(BUILDER_CAPACITY);

		_eatWhitespace(json, ref index);
		// Consumes one character as the opening quote without checking it.
		char c = json[index++];

		bool complete = false;

		while (!complete) {
			if (index == json.Length) {
				break;
			}
			c = json[index++];
			if (c == '"') {
				complete = true;
				break;
			} else if (c == '\\') {
				if (index == json.Length) {
					break;
				}

				// Escape letters outside the handled set are dropped together with their
				// backslash, e.g. \x yields nothing.
				c = json[index++];
				if (c == '"') {
					builder.Append('"');
				}
				else if (c == '\\') {
					builder.Append('\\');
				}
				else if (c == '/') {
					builder.Append('/');
				}
				else if (c == 'b') {
					builder.Append('\b');
				}
				else if (c == 'f') {
					builder.Append('\f');
				}
				else if (c == 'n') {
					builder.Append('\n');
				}
				else if (c == 'r') {
					builder.Append('\r');
				}
				else if (c == 't') {
					builder.Append('\t');
				}
				else if (c == 'u') {
					int remainingLength = json.Length - index;
					if (remainingLength >= 4) {
						// parse the 16 bit hex into an integer codepoint
						uint codePoint;
                        if (!(success = uint.TryParse(new string(json, index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codePoint))) {
                            return "";
                        }
						// convert the integer codepoint to a unicode char and add to string
						builder.Append((char)codePoint);
						// skip 4 chars
						index += 4;
					} else {
						break;
					}
				}
			}
			else {
				builder.Append(c);
			}
		}

		// Input that ends before the closing quote, or inside an escape, fails here.
		if (!complete) {
			success = false;
			return null;
		}

		return builder.ToString();
	}

	private static double _parseNumber(char[] json, ref int index, ref bool success) {
		_eatWhitespace(json, ref index);

		// Takes the longest run of characters from 0-9, +, -, ., e and E, then lets
		// double.TryParse with the invariant culture judge it, so "1e3" gives 1000 while "1-2"
		// fails.
		int lastIndex = _getLastIndexOfNumber(json, index);
        int charLength = (lastIndex - index) + 1;
        double result;
 		success = double.TryParse(new string(json, index, charLength), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
        index = lastIndex + 1;
        return result;
	}

	private static int _getLastIndexOfNumber(char[] json, int index) {
		int lastIndex;

		for (lastIndex = index; lastIndex < json.Length; lastIndex++) {
			if ("0123456789+-.eE".IndexOf(json[lastIndex]) == -1) {
				break;
			}
		}
        // Returns the index of the last number character, one before the first other character or
        // the end.
        return lastIndex - 1;
	}

	private static Hashtable _parseObject(char[] json, bool i_bUseFloat, ref int index, ref bool success) {
		Hashtable table = new Hashtable();

		int token;

		// {
		_nextToken(json, ref index);

		bool done = false;
		while (!done) {
			token = _lookAhead(json, index);
			if (token == TOKEN_NONE) {
				success = false;
				return null;
			}
			else if (token == TOKEN_COMMA) {
				_nextToken(json, ref index);
			}
			else if (token == TOKEN_CURLY_CLOSE) {
				_nextToken(json, ref index);
				return table;
			}
			else {

				// name
				string name = _parseString(json, ref index, ref success);
				if (!success) {
					success = false;
					return null;
				}

				// :
				token = _nextToken(json, ref index);
				if (token != TOKEN_COLON) {
					success = false;
					return null;
				}

				// value
				object value = _parseValue(json, i_bUseFloat, ref index, ref success);;
				if (!success) {
					success = false;
					return null;
				}

				table[name] = value;
			}
		}

		return table;
	}

	private static ArrayList _parseArray(char[] json, bool i_bUseFloat, ref int index, ref bool success) {
		ArrayList array = new ArrayList();

		// [
		_nextToken(json, ref index);

		bool done = false;
		while (!done) {
			// Commas are handled as in objects; a failing element has already cleared success
			// inside _parseValue.
			int token = _lookAhead(json, index);
			if (token == TOKEN_NONE) {
				success = false;
				return null;
			}
			else if (token == TOKEN_COMMA) {
				_nextToken(json, ref index);
			}
			else if (token == TOKEN_SQUARED_CLOSE) {
				_nextToken(json, ref index);
				break;
			}
			else {

				// value
				object value = _parseValue(json, i_bUseFloat, ref index, ref success);;
				if (!success) {
					return null;
				}

				array.Add(value);
			}
		}

		return array;
	}

	/// <summary>
	/// Consumes one token after whitespace and returns its code; strings and numbers are classified
	/// by their first character only, leaving their bodies to _parseString and _parseNumber.
	/// </summary>
	private static int _nextToken(char[] json, ref int index) {
		_eatWhitespace(json, ref index);

		if (index == json.Length) {
			return TOKEN_NONE;
		}

		char c = json[index];
		index++;
		switch(c) {
			case '{':	return TOKEN_CURLY_OPEN;
			case '}':	return TOKEN_CURLY_CLOSE;
			case '[':	return TOKEN_SQUARED_OPEN;
			case ']':	return TOKEN_SQUARED_CLOSE;
			case ',':	return TOKEN_COMMA;
			case '"':	return TOKEN_STRING;
			case '0': case '1': case '2': case '3': case '4':
			case '5': case '6': case '7': case '8': case '9':
			case '-':	return TOKEN_NUMBER;
			case ':':	return TOKEN_COLON;
		}
		// Not punctuation or a number start: step back and try the literals; anything else yields
		// TOKEN_NONE.
		index--;

		int remainingLength = json.Length - index;

		// false
		if (remainingLength >= 5) {
			if (json[index] == 'f' && json[index + 1] == 'a' && json[index + 2] == 'l' && json[index + 3] == 's' && json[index + 4] == 'e') {
				index += 5;
				return TOKEN_FALSE;
			}
		}

		// true
		if (remainingLength >= 4) {
			if (json[index] == 't' && json[index + 1] == 'r' && json[index + 2] == 'u' && json[index + 3] == 'e') {
				index += 4;
				return TOKEN_TRUE;
			}
		}

		// null
		if (remainingLength >= 4) {
			if (json[index] == 'n' && json[index + 1] == 'u' && json[index + 2] == 'l' && json[index + 3] == 'l') {
				index += 4;
				return TOKEN_NULL;
			}
		}

		return TOKEN_NONE;
	}

	private static void _eatWhitespace(char[] json, ref int index) {
		while (index < json.Length) {
			if (" \t\n\r".IndexOf(json[index]) == -1) {
				break;
			}
			index++;
		}
	}

	private static int _lookAhead(char[] json, int index) {
		int saveIndex = index;
		return _nextToken(json, ref saveIndex);
	}

	private static bool _serializeValue(object value, StringBuilder builder) {
        bool success = true;

		// Type tests run in this order, so a digit string stays a string, and a bool, whose text
		// "True" fails double.TryParse, reaches the Boolean branches; anything else, such as a
		// char or a Dictionary, makes serialization fail.
		if (value is string) {
            success = _serializeString((string)value, builder);
        }
		else if (value is Hashtable) {
            success = _serializeObject((Hashtable)value, builder);
		}
        else if (value is ArrayList) {
            success = _serializeArray((ArrayList)value, builder);
        }
        else if (_isNumeric(value)) {
            // A convertible value (not a char) whose ToString parses as a double is written as a
            // number.
            success = _serializeNumber(Convert.ToDouble(value), builder);
        }
        else if ((value is Boolean) && ((Boolean)value == true)) {
            builder.Append("true");
        }
        else if ((value is Boolean) && ((Boolean)value == false)) {
            builder.Append("false");
        }
		else if (value == null) {
			builder.Append("null");
		}
        else {
            success = false;
        }
		return success;
	}

    private static bool _isNumeric(object o) {
        double result;
        return (!(o is IConvertible) || o is char) ? false : double.TryParse(o.ToString(), out result);
    }

    private static bool _serializeString(string aString, StringBuilder builder) {
		builder.Append("\"");

		char[] charArray = aString.ToCharArray();
		foreach (var c in charArray) {
			if (c == '"') {
				builder.Append("\\\"");
			}
			else if (c == '\\') {
				builder.Append("\\\\");
			}
			else if (c == '\b') {
				builder.Append("\\b");
			}
			else if (c == '\f') {
				builder.Append("\\f");
			}
			else if (c == '\n') {
				builder.Append("\\n");
			}
			else if (c == '\r') {
				builder.Append("\\r");
			}
			else if (c == '\t') {
				builder.Append("\\t");
			}
			else {
				int codepoint = Convert.ToInt32(c);
				if ((codepoint >= 32) && (codepoint <= 126)) {
					builder.Append(c);
				} else {
					builder.Append("\\u" + Convert.ToString(codepoint, 16).PadLeft(4, '0'));
				}
			}
		}

		builder.Append("\"");
        return true;
	}

	private static bool _serializeObject(Hashtable anObject, StringBuilder builder) {
		builder.Append("{");

		// Hashtable enumeration order is not insertion order, so keys may come out in any order;
		// members and array items are separated by ", ".
		IDictionaryEnumerator e = anObject.GetEnumerator();
		bool first = true;
		while (e.MoveNext()) {
			string key = e.Key.ToString();
			object value = e.Value;

			if (!first) {
				builder.Append(", ");
			}

			_serializeString(key, builder);
			builder.Append(":");
            // A failing nested value aborts at once, leaving the builder partial; encode then
            // returns null.
            if (!_serializeValue(value, builder)) {
                return false;
            }

			first = false;
		}

		builder.Append("}");
        return true;
	}

	private static bool _serializeArray(ArrayList anArray, StringBuilder builder) {
		builder.Append("[");

		bool first = true;
		for (int i = 0; i < anArray.Count; i++) {
			object value = anArray[i];

			if (!first) {
				builder.Append(", ");
			}

            if (!_serializeValue(value, builder)) {
                return false;
            }

			first = false;
		}

		builder.Append("]");
        return true;
	}

	private static bool _serializeNumber(double number, StringBuilder builder) {
		builder.Append(Convert.ToString(number, CultureInfo.InvariantCulture));
        return true;
	}

	public static object decode(string i_JsonText, bool i_bUseFloat) {
		object result	= null;
		bool success	= true;

		if (null != i_JsonText) {
			char[] json = i_JsonText.ToCharArray();
			int	index	= 0;
			result	= _parseValue(json, i_bUseFloat, ref index, ref success);
		}
		// A literal null and a parse failure both come back as null; text after the first complete
		// value is ignored, so "1 2" decodes as 1.
		return (success ? result : null);
    }

    public static string encode(Hashtable i_JsonObject) {
		StringBuilder builder	= new StringBuilder(BUILDER_CAPACITY);
		// Only a Hashtable is accepted at the top; a null argument serializes as "null".
		bool success	= _serializeValue(i_JsonObject, builder);
		return (success ? builder.ToString() : null);
	}
}
