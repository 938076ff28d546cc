/*
 * Defines the shared option enums for value sources, data kinds, arithmetic operations, grid
 * column controls and trading modes.
 */
using System;

namespace COM.XmlOperate
{
    public enum VSrouce
    {
        Cache = 0,
        /// <summary>
        /// Class takes the implicit value 1, following Cache.
        /// </summary>
        Class 
    }

    public enum DataType
    {
        Boolean=0,
        ValueType=1,
        Object=2,
        Date=3,
        Time=4,
        Index=5,
        Out=6,
        NumberType = 7,
        CheckBox = 8,
        Decimal = 9,
        DateTime = 10,
        LiteDecimal = 11,
        String = 12,
        RowIndex = 13,
        SpecialAdder = 14
    }

    public enum ComputeWay
    {
        /// <summary>
        /// Each member is a distinct single bit, from 0x01 through 0x10.
        /// </summary>
        Add=0x01,
        Sub=0x02,
        Mul=0x04,
        Div=0x08,
        None=0x10,
        OneColOnly=0x20,
        Plus=Add,
        Minus=Sub,
        Multiple=Mul,
        Divide=Div
    }

    

    public enum ColType
    {
        TextBlock=0,
        TextBox,
        Button,
        CheckBox
    }

    public enum enumBizType
    {
        Continuous=0,
        SpotSale=1,
        Delist=2,
        QuotePanel=3,
        /// <summary>
        /// Option is 5, so no member has the value 4.
        /// </summary>
        Option=5,
        Base,
        Trade,
        Front,
        ZF,
        Sale,
        MIX,
        客户端,
        T2,
        entrustTrade,
        Languages,
        TBT,
        AA_BALANCE,
        status,
        Hsuc
    }
}
