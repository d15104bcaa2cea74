 public partial class
F29A8F0A   
 {
  private unsafe void PushInt64BitsAsDouble() {
  long A;  short i =1 ;
  // With i = 1 the condition reduces to 1 & -625812954, which is 0, so the body runs exactly once.
  do {     
    
    A=AD004B06.MF3A2510()    
    ;
    } while ((
    (i<<
    (int)((uint)(i>>
    28
    )/(uint)~
    (i^i
    )))&
    (-625812956|i
    &i                   )+
    i)
    >
    i);
// The pointer cast reuses A's 64 bits as a double's bits instead of converting its numeric value.
KB89A51C.H80E5739(               
  new
  B00EB423(*
  (double*)
  (&
A)));
  }
}
