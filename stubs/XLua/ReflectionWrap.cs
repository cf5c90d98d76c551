// Stands in for xLua's reflection binding: a type with no generated wrap is found by its full name
// when Lua first names it under CS, and its public members are put by reflection into the same
// class, method, getter and setter tables a wrap registers. Objects also get the extension methods
// of the [LuaCallCSharp] static classes. Overloads are chosen by argument count and Assignable; a
// call that fits none, or whose C# code throws, raises a Lua error naming the member.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using KLua = KeraLua.Lua;

namespace XLua
{
    public partial class ObjectTranslator
    {
        List<MethodInfo> extensionMethods;

        /// <summary>findtype(name) of the CS namespace tables: registers the class of that name; false when no loaded type has it.</summary>
        int FindType(IntPtr L)
        {
            string name = LuaDLL.Lua.lua_tostring(L, 1);
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
            if (type != null)
            {
                ConstructorInfo[] constructors = type.GetConstructors();
                Utils.BeginClassRegister(type, L, constructors.Length == 0 ? null : Invoker(type.FullName + " constructor", constructors), 0, 0, 0);
                RegisterMembers(L, type, Utils.CLS_IDX, type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy), true);
                Utils.EndClassRegister(type, L, this);
            }
            LuaDLL.Lua.lua_pushboolean(L, type != null);
            return 1;
        }

        void RegisterObjectByReflection(Type type, IntPtr L)
        {
            if (extensionMethods == null)
                extensionMethods = typeof(ObjectTranslator).Assembly.GetTypes()
                    .Where(t => t.IsAbstract && t.IsSealed && t.IsDefined(typeof(LuaCallCSharpAttribute), false))
                    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .Where(m => m.IsDefined(typeof(ExtensionAttribute), false)).ToList();
            Utils.BeginObjectRegister(type, L, this, 0, 0, 0, 0, -1);
            RegisterMembers(L, type, -3, type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Concat(extensionMethods.Where(m => m.GetParameters()[0].ParameterType.IsAssignableFrom(type))), false);
            Utils.EndObjectRegister(type, L, this, null, null, null, null, null);
        }

        /// <summary>
        /// Methods into the table at methodsIndex, properties and fields into the getters (-2) and
        /// setters (-1). A static getter takes no argument and a setter the value; an instance
        /// getter takes the object, and a setter the object and the value.
        /// </summary>
        void RegisterMembers(IntPtr L, Type type, int methodsIndex, IEnumerable<MethodInfo> methods, bool isStatic)
        {
            foreach (IGrouping<string, MethodInfo> group in methods.Where(m => !m.IsSpecialName && !m.IsGenericMethodDefinition).GroupBy(m => m.Name))
                Utils.RegisterFunc(L, methodsIndex, group.Key, Invoker(type.FullName + "." + group.Key, group.ToArray()));
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            int value = isStatic ? 1 : 2;
            HashSet<string> seen = new HashSet<string>();
            // The most derived member of a name comes first and hides the others.
            foreach (MemberInfo member in type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Concat<MemberInfo>(type.GetFields(flags)))
            {
                if (!seen.Add(member.Name))
                    continue;
                PropertyInfo p = member as PropertyInfo;
                FieldInfo f = member as FieldInfo;
                string name = type.FullName + "." + member.Name;
                if (p == null || p.GetGetMethod() != null)
                    Utils.RegisterFunc(L, Utils.GETTER_IDX, member.Name, Guard(name, l => {
                        object target = isStatic ? null : FastGetCSObj(l, 1);
                        Push(l, p != null ? p.GetValue(target) : f.GetValue(target));
                        return 1;
                    }));
                if (p != null ? p.GetSetMethod() != null : !f.IsInitOnly && !f.IsLiteral)
                    Utils.RegisterFunc(L, -1, member.Name, Guard(name, l => {
                        object target = isStatic ? null : FastGetCSObj(l, 1);
                        if (p != null)
                            p.SetValue(target, GetObject(l, value, p.PropertyType));
                        else
                            f.SetValue(target, GetObject(l, value, f.FieldType));
                        return 0;
                    }));
            }
        }

        /// <summary>
        /// Calls the first overload, fewest parameters first, that the arguments fit (optional and
        /// params parameters may be left out; a params array is given as a table): an instance
        /// method's object is at slot 1 and its arguments follow, a constructor's arguments follow
        /// the class at slot 1, and a static or extension method's arguments start at slot 1.
        /// </summary>
        LuaDLL.lua_CSFunction Invoker(string name, MethodBase[] overloads)
        {
            overloads = overloads.OrderBy(m => m.GetParameters().Length).ToArray();
            return Guard(name, L => {
                int top = LuaDLL.Lua.lua_gettop(L);
                foreach (MethodBase m in overloads)
                {
                    int first = m.IsStatic ? 1 : 2;
                    object target = m.IsStatic || m.IsConstructor ? null : FastGetCSObj(L, 1);
                    ParameterInfo[] ps = m.GetParameters();
                    int n = top - first + 1;
                    if ((first == 2 && !m.IsConstructor && !m.DeclaringType.IsInstanceOfType(target)) || n > ps.Length || ps.Skip(n).Any(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute))) || Enumerable.Range(0, n).Any(i => !Assignable(L, first + i, ps[i].ParameterType)))
                        continue;
                    object[] args = ps.Select((p, i) => i < n ? GetObject(L, first + i, p.ParameterType)
                        : p.IsOptional ? p.DefaultValue : Array.CreateInstance(p.ParameterType.GetElementType(), 0)).ToArray();
                    object result = m.IsConstructor
                        ? ((ConstructorInfo)m).Invoke(BindingFlags.DoNotWrapExceptions, null, args, null)
                        : m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                    if (m is MethodInfo && ((MethodInfo)m).ReturnType == typeof(void))
                        return 0;
                    Push(L, result);
                    return 1;
                }
                return LuaDLL.Lua.luaL_error(L, "invalid arguments to " + name);
            });
        }

        static LuaDLL.lua_CSFunction Guard(string name, LuaDLL.lua_CSFunction f)
        {
            return L => {
                try
                {
                    return f(L);
                }
                catch (Exception e)
                {
                    return LuaDLL.Lua.luaL_error(L, "c# exception in " + name + ": " + e.Message);
                }
            };
        }

        /// <summary>A Lua table's items 1..#t as an array of the element type.</summary>
        Array ToArray(LuaTable table, Type elementType)
        {
            KLua s = luaEnv.state;
            int top = s.GetTop();
            try
            {
                table.Push(luaEnv.L);
                Array array = Array.CreateInstance(elementType, (int)s.RawLen(-1));
                for (int i = 0; i < array.Length; i++)
                {
                    s.RawGetInteger(top + 1, i + 1);
                    array.SetValue(GetObject(luaEnv.L, -1, elementType), i);
                    s.Pop(1);
                }
                return array;
            }
            finally
            {
                s.SetTop(top);
            }
        }
    }
}
