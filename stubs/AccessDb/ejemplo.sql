-- Sample rows for the README's example: the employees of stubs/CloudApi/datos.json.
INSERT INTO RELOJ VALUES (1, 'Reloj de la entrada');
INSERT INTO LEGAJO VALUES (101, 'Gomez, Ana', 20111222);
INSERT INTO LEGAJO VALUES (102, 'Perez, Juan', 20333444);
INSERT INTO TARJACCE VALUES (101, 0);
INSERT INTO TARJACCE VALUES (102, 0);
