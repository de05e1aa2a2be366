/*
 * Builds a new runtime class from a DataTable's columns, then creates one instance of it per row
 * and shows each instance in a message box. CreateObjectFromDataTable drives the flow.
 * CreateDynamicClass opens a fresh run-only dynamic assembly and module and defines a public type.
 * CreateClassContent adds a private field and a get/set property for each column, plus two
 * constructors, and bakes the type. ReadData then walks the rows. A null table is replaced by a
 * two-row sample, and a table with no rows yields no type, so nothing is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Threading;

namespace zenraVio.ObjectUtilities
{
    public static class ObjectManager
    {
        public static void CreateObjectFromDataTable(DataTable dt)
        {
            // When no table is given, a new two-column, two-row table is built here, and that
            // table is what gets used.
            if (dt == null)
            {
            dt = new DataTable();
            DataColumn col_ID = new DataColumn("ID");
            col_ID.AllowDBNull = false;
            col_ID.DataType = typeof(int);
            // ID is non-null and unique, so the two sample rows must keep distinct IDs or Rows.Add
            // throws.
            col_ID.Unique = true;
            dt.Columns.Add(col_ID);

            DataColumn col_NAME = new DataColumn("NAME");
            col_NAME.AllowDBNull = false;
            col_NAME.DataType = typeof(string);
            dt.Columns.Add(col_NAME);

            DataRow row1 = dt.NewRow();
            DataRow row2 = dt.NewRow();

            row1["ID"] = 1;
            row1["NAME"] = "JOHN";
            dt.Rows.Add(row1);

            row2["ID"] = 2;
            row2["NAME"] = "MARY";
            dt.Rows.Add(row2);
            }

            Object objectFromDynamicClass = new object();
            
            // This is null when the table has no rows, and in that case the method ends without
            // showing anything.
            Type type = CreateDynamicClass(dt);
            if (type == null)
                return;
			
			// Only ReadData is guarded here. An exception while emitting or baking the type in
			// CreateDynamicClass is not caught by this block and reaches the caller.
			try
			{
                ReadData(dt, type);
			}
			catch(Exception exc)
			{
                System.Windows.Forms.MessageBox.Show(exc.Message);
			}
        }
        
        /// <summary>
        /// Nothing is returned; the visible result is one message box per row. A null table or a
        /// null type makes it return at once.
        /// </summary>
        private static void ReadData(DataTable dt, Type type)
        {
            if (dt == null)
                return;

            if (type == null)
                return;

            List<Object> objs = new List<object>();

            foreach (DataRow row in dt.Rows)
            {
                // Holds the row's values in column order, which is also the parameter order of the
                // emitted parameter constructor. DBNull values are copied as they are.
                Object[] obj = new Object[dt.Columns.Count];

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    obj[i] = row[i];
                }
                Object instance = null;
                try
                {
                    // Activator.CreateInstance uses the public parameterless constructor, so every
                    // property holds its type's default. The type has no ToString override, so the
                    // box shows the type name MyAssembly.DataObject. A failure shows the exception
                    // message and skips only that row.
                    instance = Activator.CreateInstance(type);
                    System.Windows.Forms.MessageBox.Show(instance.ToString());
                }
                catch (Exception exc)
                {
                    System.Windows.Forms.MessageBox.Show(exc.Message);
                    continue;
                }
                objs.Add(instance);
            }
        }

        /// <summary>
        /// Creates an instance through the type's public parameterless constructor.
        /// </summary>
        private static Object GetDataObject(Type type)
        {
            return Activator.CreateInstance(type);
        }
        
        #region CreateDynamicClass
        private static Type CreateDynamicClass(DataTable dt)
        {
            AssemblyName asmName = new AssemblyName();
            asmName.Name = "MyAssembly";
            asmName.Version = new System.Version("1.0.0.0");
            AppDomain domain = Thread.GetDomain();
            // Each call defines a separate run-only assembly, so repeated calls produce distinct
            // types that share the name MyAssembly.DataObject.
            AssemblyBuilder dynamicAssembly = AssemblyBuilder.DefineDynamicAssembly(asmName, AssemblyBuilderAccess.Run);
            ModuleBuilder dynamicModule = dynamicAssembly.DefineDynamicModule("MyAssembly");

            TypeBuilder newTypeDynamicClass = dynamicModule.DefineType("MyAssembly.DataObject", TypeAttributes.Public);

            Type type = CreateClassContent(dt, newTypeDynamicClass);
            if (type == null)
                return null;
            if (newTypeDynamicClass == null)
                return null;

            return type;
        }
        #endregion

        #region CreateClassContent
        /// <summary>
        /// For each column, emits a private field named m_ plus the column name and a public
        /// property named after the column with the column's DataType, then bakes the type. A null
        /// table or a table with zero rows returns null before anything is defined on the builder.
        /// </summary>
        private static Type CreateClassContent(DataTable dtData, TypeBuilder tb)
        {
            if (dtData == null)
                return null;

            if (dtData.Rows.Count == 0)
                return null;

            List<Type> lType = new List<Type>();
            List<FieldBuilder> vFieldBuilder = new List<FieldBuilder>();
            List<PropertyBuilder> vPropertyBuilder = new List<PropertyBuilder>();
            PropertyBuilder currentPropertyBuilder = null;

            

            foreach (DataColumn dataColumn in dtData.Columns)
            {
                FieldBuilder fieldBuilder = tb.DefineField("m_" + dataColumn.ColumnName, dataColumn.DataType, FieldAttributes.Private);
                vFieldBuilder.Add(fieldBuilder);
                
                currentPropertyBuilder = tb.DefineProperty(dataColumn.ColumnName,System.Reflection.PropertyAttributes.None,dataColumn.DataType,null);

                // SpecialName together with the get_/set_ name prefix marks these methods as
                // property accessors; HideBySig makes them hide only by matching signature.
                MethodAttributes getSetAttr = MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
                
                MethodBuilder new_GetMethodBuilder = tb.DefineMethod("get_" + dataColumn.ColumnName, getSetAttr, dataColumn.DataType, Type.EmptyTypes);

                // generates IL code for get method
                ILGenerator sObjILGenerator = new_GetMethodBuilder.GetILGenerator();

                // Getter body: push this, load the column's backing field and return it.
                sObjILGenerator.Emit(OpCodes.Ldarg_0);
                sObjILGenerator.Emit(OpCodes.Ldfld, fieldBuilder);
                sObjILGenerator.Emit(OpCodes.Ret);


                MethodBuilder new_SetMethodBuilder =  tb.DefineMethod("set_" + dataColumn.ColumnName, getSetAttr, null, new Type[]{dataColumn.DataType});

                // generates IL code for set method
                ILGenerator sObjIL = new_SetMethodBuilder.GetILGenerator();

                // Setter body: push this, push the incoming value (argument 1) and store it into
                // the backing field.
                sObjIL.Emit(OpCodes.Ldarg_0);
                sObjIL.Emit(OpCodes.Ldarg_1);
                sObjIL.Emit(OpCodes.Stfld, fieldBuilder);
                sObjIL.Emit(OpCodes.Ret);

                // Associates get and set methods to current property builder.
                currentPropertyBuilder.SetGetMethod(new_GetMethodBuilder);
                currentPropertyBuilder.SetSetMethod(new_SetMethodBuilder);

                // add property to list of property builders
                vPropertyBuilder.Add(currentPropertyBuilder);

                lType.Add(dataColumn.DataType);
            }

            // Parameter types for the constructor, in column order; the sample table gives (int,
            // string).
            Type[] types = new Type[lType.Count];
            int count = 0;
            foreach (Type type in lType)
            {
                types[count] = type;
                count++;
            }

            // create default constructor for dynamic type builder
            tb.DefineDefaultConstructor(MethodAttributes.Public);

            // Create parameter constructor for dynamic type builder
            ConstructorBuilder ctor1 = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, types);
           
            // Generate IL code for parameter constructor.
            ILGenerator ctor1IL = ctor1.GetILGenerator();

            // The parameter constructor calls object's constructor, then stores each argument
            // into its column's field.
            ctor1IL.Emit(OpCodes.Ldarg_0);
            ctor1IL.Emit(OpCodes.Call, typeof(object).GetConstructor(Type.EmptyTypes));
            for (int i = 0; i < vFieldBuilder.Count; i++)
            {
                ctor1IL.Emit(OpCodes.Ldarg_0);
                // Argument 0 is this, so column i's value is argument i+1. For the sample table,
                // argument 1 goes to m_ID and argument 2 goes to m_NAME. Ldarg takes a 16-bit
                // index, hence the short cast.
                ctor1IL.Emit(OpCodes.Ldarg, (short)(i + 1));
                ctor1IL.Emit(OpCodes.Stfld, vFieldBuilder[i]);
            }
            ctor1IL.Emit(OpCodes.Ret);

            // A type that has an explicit constructor gets no automatic parameterless one, so the
            // explicitly defined default constructor is what ReadData's Activator call relies on.
            return tb.CreateType();
        }
        #endregion
        
    }
}
